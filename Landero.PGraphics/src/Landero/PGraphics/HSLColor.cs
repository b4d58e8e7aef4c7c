using System;
using System.Drawing;

namespace Landero.PGraphics
{
    /// <summary>
    /// Color structure that uses the HSL color space.
    /// </summary>
    public struct HSLColor
    {
        private float hue;
        private float saturation;
        private float lightness;
        private int alpha;

        /// <summary>
        /// Gets or sets the hue, which is a standard color coordinate, measured in degrees.
        /// </summary>
        /// <value>
        /// Hue value between 0.0 and 360.0.
        /// </value>
        public float Hue
        {
            get { return this.hue; }
            // Only hue is wrapped on assignment, because whole turns of degrees name the same
            // colour.
            set { this.hue = Normalize(value); }
        }

        /// <summary>
        /// Gets or sets the saturation, which is a standard color coordinate.
        /// </summary>
        /// <value>
        /// Saturation value between 0.0 and 1.0.
        /// </value>
        public float Saturation
        {
            get { return this.saturation; }
            set { this.saturation = value; }
        }

        /// <summary>
        /// Gets or sets the lightness, which is a standard color coordinate.
        /// </summary>
        /// <value>
        /// Lightness value between 0.0 and 1.0.
        /// </value>
        public float Lightness
        {
            get { return this.lightness; }
            set { this.lightness = value; }
        }

        /// <summary>
        /// Gets or sets the alpha, which means opacity.
        /// </summary>
        /// <value>
        /// Alpha value between 0 and 255.
        /// </value>
        /// <remarks>
        /// As your intuition would suggest, small values indicate 
        /// that the color is mostly transparent, while large values
        /// indicate that the color is mostly opaque.
        /// </remarks>
        public int Alpha
        {
            get { return this.alpha; }
            set { this.alpha = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HSLColor"/> struct.
        /// </summary>
        /// <param name="hue">A standard color coordinate, measured in degrees (0.0 &lt;= hue &lt;= 360.0).</param>
        /// <param name="saturation">A standard color coordinate (0.0 &lt;= saturation &lt;= 1.0).</param>
        /// <param name="lightness">A standard color coordinate (0.0 &lt;= lightness &lt;= 1.0).</param>
        /// <exception cref="ArgumentException">
        /// <paramref name="saturation" /> is less than 0.0 or greater than 1.0.<br />-or-<br />
        /// <paramref name="lightness" /> is less than 0.0 or greater than 1.0.
        /// </exception>
        /// <remarks>
        /// The <see cref="HSLColor" /> structure represents colors in
        /// the Hue-Saturation-Lightness(HSL) color space. None of the
        /// parameters (<paramref name="hue" />, <paramref name="saturation" />,
        /// and <paramref name="lightness" />) are absolute values, or 
        /// in other words, they are dependent on the context of the color
        /// in which they are being used, including monitor color settings, 
        /// etc. Projects where absolute color reproduction are required should not
        /// make use of this color space as its values are not absolute.
        /// When in doubt, use the RGB color space (<see cref="Color" />),
        /// as it has values which are more universally useful.
        /// </remarks>
        public HSLColor(float hue, float saturation, float lightness) :
            this(255, hue, saturation, lightness)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HSLColor"/> struct.
        /// </summary>
        /// <param name="hue">A standard color coordinate, measured in degrees (0.0 &lt;= hue &lt;= 360.0).</param>
        /// <param name="saturation">A standard color coordinate (0.0 &lt;= saturation &lt;= 1.0).</param>
        /// <param name="lightness">A standard color coordinate (0.0 &lt;= lightness &lt;= 1.0).</param>
        /// <param name="alpha">The opacity of the color (0 &lt;= alpha &lt;= 255).</param>
        /// <exception cref="ArgumentException">
        /// <paramref name="saturation" /> is less than 0.0 or greater than 1.0.<br />-or-<br />
        /// <paramref name="lightness" /> is less than 0.0 or greater than 1.0.
        /// </exception>
        /// <remarks>
        /// The <see cref="HSLColor" /> structure represents colors in
        /// the Hue-Saturation-Lightness(HSL) color space. None of the
        /// parameters (<paramref name="hue" />, <paramref name="saturation" />,
        /// and <paramref name="lightness" />) are absolute values, or 
        /// in other words, they are dependent on the context of the color
        /// in which they are being used, including monitor color settings, 
        /// etc. Projects where absolute color reproduction are required should not
        /// make use of this color space as its values are not absolute.
        /// When in doubt, use the RGB color space (<see cref="Color" />),
        /// as it has values which are more universally useful.
        /// </remarks>
        public HSLColor(int alpha, float hue, float saturation, float lightness)
        {
            // Saturation and lightness must be in 0..1 here, while hue may be any value because it
            // is normalised below.
            if (saturation < 0 || 1 < saturation)
            {
                throw new ArgumentException("The saturation value must be a number between 0.0 and 1.0.", "saturation");
            }

            if (lightness < 0 || 1 < lightness)
            {
                throw new ArgumentException("The lightness value must be a number between 0.0 and 1.0.", "lightness");
            }

            this.hue = Normalize(hue);
            this.saturation = saturation;
            this.lightness = lightness;
            // Alpha is stored as given; its 0..255 range is first enforced when ToRgb passes it to
            // Color.FromArgb.
            this.alpha = alpha;
        }

        /// <summary>
        /// Creates an <see cref="HSLColor"/> that is equivalent to an RGB-equivalent color.
        /// </summary>
        /// <param name="rgb"><see cref="Color"/> that is being converted.</param>
        /// <returns><see cref="HSLColor"/> that is equivalent to the RGB-equivalent.</returns>
        /// <remarks>
        /// The .NET Framework does not contain a built-in way to convert between HSL and RGB color spaces. 
        /// Many applications make use of the ability to move between these two color spaces, 
        /// so you may need this utility function when developing your own applications that require this ability.
        /// </remarks>
        public static HSLColor FromRgb(Color rgb)
        {
            // Dividing by 255 maps each byte channel to the 0..1 range the formulas below work in.
            var r = rgb.R / 255.0f;
            var g = rgb.G / 255.0f;
            var b = rgb.B / 255.0f;
            var max = Math.Max(r, Math.Max(g, b));
            var min = Math.Min(r, Math.Min(g, b));
            var l = (max + min) / 2;
            float h;
            float s;

            // When every channel is equal, the colour is a grey whose hue is undefined, so it is
            // set to 0. Taking this branch also avoids dividing by a zero d.
            if (max == min)
            {
                h = 0;
                s = 0;
            }
            else
            {
                var d = max - min;

                // Hue is measured from whichever channel is largest: red covers sectors around 0,
                // green is offset by 2 sectors and blue by 4, and each sector is 60 degrees after
                // the multiply below.
                if (max == r)
                {
                    h = (g - b) / d;
                }
                else if (max == g)
                {
                    h = ((b - r) / d) + 2;
                }
                else
                {
                    h = ((r - g) / d) + 4;
                }

                h *= 60;

                // When red is largest and blue exceeds green, the raw hue is negative. Adding 360
                // brings it into 0..360; for example, (255, 0, 128) gives about -30, which becomes
                // about 330.
                if (h < 0)
                {
                    h += 360;
                }

                // Saturation is the spread divided by the distance to the nearer end of the
                // lightness range. Example: pure red (255, 0, 0) has l 0.5, d 1 and takes the
                // second branch, giving 1 / (2 - 1 - 0) = 1.
                if (l < 0.5)
                {
                    s = d / (max + min);
                }
                else
                {
                    s = d / (2 - max - min);
                }
            }

            // The computed s and l lie in 0..1, so the constructor's range checks pass. Alpha is
            // carried over unchanged from the source colour.
            return new HSLColor(rgb.A, h, s, l);
        }

        /// <summary>
        /// Normalizes the specified value so that it is measured in degrees.
        /// </summary>
        /// <param name="value">The value to normalize.</param>
        /// <returns>A value that is measured in degrees.</returns>
        /// <remarks>
        /// For example, passing 365 into this method would return 5.0, while passing -15 to
        /// this method would return 345.0.
        /// </remarks>
        internal static float Normalize(float value)
        {
            // Hue is cyclic, so values of 360 and above wrap back into range; for example, 725
            // becomes 5.
            if (value >= 360)
            {
                return value % 360;
            }

            if (value < 0)
            {
                // The C# remainder keeps the sign of the dividend, so a negative value gives a
                // negative remainder that is then shifted up. For example, -375 % 360 is -15,
                // which becomes 345.
                return 360 + value % 360;
            }

            return value;
        }

        /// <summary>
        /// Creates an equivalent RGB-equivalent color of this <see cref="HSLColor"/>.
        /// </summary>
        /// <returns>A <see cref="Color"/> that is equivalent to this <see cref="HSLColor"/>.</returns>
        /// <exception cref="ArgumentException">
        /// The algorithm encountered an illegal hue value, see <see cref="Hue"/>.
        /// </exception>
        /// <remarks>
        /// The .NET Framework does not contain a built-in way to convert between HSL and RGB color spaces. 
        /// Many applications make use of the ability to move between these two color spaces, 
        /// so you may need this utility function when developing your own applications that require this ability.
        /// </remarks>
        public Color ToRgb()
        {
            float r, g, b;
            var s = this.saturation;
            var l = this.lightness;

            // Zero saturation means a grey, so hue plays no part and all channels equal the
            // lightness.
            if (s == 0)
            {
                r = l;
                g = l;
                b = l;
            }
            else
            {
                // The modulo by 6 folds a hue of exactly 360 back into sector 0, so it gives the
                // same colour as hue 0. The integer part i picks one of six 60-degree sectors, and
                // f is the position within that sector, from 0 to below 1.
                var temporaryHue = (this.hue / 60) % 6;
                var i = (int)Math.Floor(temporaryHue);
                var f = temporaryHue - i;
                float p;

                // The spread p is largest at l = 0.5 and shrinks to 0 at both black and white.
                // This keeps every channel inside 0..1 when saturation is in 0..1.
                if (l < 0.5)
                {
                    p = 2 * s * l;
                }
                else
                {
                    p = 2 * s * (1 - l);
                }

                // q is the lowest channel and pq the highest, so the three channels spread around
                // l by p. Example: hue 120, s 1, l 0.5 gives i = 2, f = 0, p = 1, q = 0, pq = 1
                // and t = 0, so case 2 yields r 0, g 1, b 0, which is pure green.
                var q = l - (p / 2);
                var pq = p + q;
                float t;

                // In even sectors the varying channel t rises with f, and in odd sectors it falls.
                // This keeps the colour continuous across sector borders.
                if (i % 2 == 0)
                {
                    t = l + (p * (f - 0.5f));
                }
                else
                {
                    t = l - (p * (f - 0.5f));
                }

                switch (i)
                {
                    case 0:
                        r = pq;
                        g = t;
                        b = q;
                        break;
                    case 1:
                        r = t;
                        g = pq;
                        b = q;
                        break;
                    case 2:
                        r = q;
                        g = pq;
                        b = t;
                        break;
                    case 3:
                        r = q;
                        g = t;
                        b = pq;
                        break;
                    case 4:
                        r = t;
                        g = q;
                        b = pq;
                        break;
                    case 5:
                        r = pq;
                        g = q;
                        b = t;
                        break;
                    default:
                        throw new ArgumentException("Hue must be a value between 0.0 and 360.0, inclusive.", "hue");
                }
            }

            // Channels in 0..1 are scaled to 0..255 and rounded. Color.FromArgb throws
            // ArgumentException when alpha or any channel falls outside 0..255.
            return Color.FromArgb(this.alpha, (int)Math.Round(r * 255), (int)Math.Round(g * 255), (int)Math.Round(b * 255));
        }
    }
}
