/*
 * Defines the one-character symbol tokens: sharp, wave, colon, asterisk, dot, exclamation, arrow
 * and period. Each class passes its index to the 一文字記号字句 base. Each overrides the indexer to read
 * a character table and overrides PhraseType to report its own phrase kind. ArrowToken also turns
 * its index into an ArrowDirection.
 */
namespace KeywordRules
{
    using Landero;
    using Landero.Model;
    using App.Delegates;
    using Resources;

    /// <summary>
    /// Along with WaveSymbolToken, this is one of the two classes here that also implement
    /// AccessSymbolToken; the other symbol tokens here derive only from 一文字記号字句.
    /// </summary>
    internal class SharpSymbolToken : 一文字記号字句, AccessSymbolToken
    {
        internal SharpSymbolToken(int index) : base(index)
        {
        }
        /// <summary>
        /// The indexer parameter shadows the index passed to the constructor, so this[i] reads
        /// position i of CharacterTables.HashChars, whatever the token's own index is.
        /// </summary>
        public override char this[int index]
        {
            get { return CharacterTables.HashChars[index]; }
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.シャープ字句; }
        }
    }
    internal class WaveSymbolToken : 一文字記号字句, AccessSymbolToken
    {
        internal WaveSymbolToken(int index) : base(index)
        {
        }
        public override char this[int index]
        {
            get { return CharacterTables.TildeChars[index]; }
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.波字句; }
        }
    }
    internal class ColonToken : 一文字記号字句
    {
        internal ColonToken(int index) : base(index)
        {
        }
        public override char this[int index]
        {
            get { return CharacterTables.ColonChars[index]; }
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.コロン字句; }
        }
    }
    internal class AsteriskToken : 一文字記号字句
    {
        internal AsteriskToken(int index) : base(index)
        {
        }
        public override char this[int index]
        {
            get { return CharacterTables.ReferenceMarkNote[index]; }
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.米印字句; }
        }
    }
    internal class DotToken : 一文字記号字句
    {
        internal DotToken(int index) : base(index)
        {
        }
        public override char this[int index]
        {
            get { return CharacterTables.MiddleDot[index]; }
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ドット字句; }
        }
    }
    internal class ExclamationToken : 一文字記号字句
    {
        internal ExclamationToken(int index) : base(index)
        {
        }
        public override char this[int index]
        {
            get { return CharacterTables.ExclamationChars[index]; }
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.感嘆符字句; }
        }
    }
    internal sealed class ArrowToken : 一文字記号字句
    {
        internal ArrowToken(int index) : base(index)
        {
        }
        /// <summary>
        /// Reads the index stored by the constructor: 0 gives Right, 1 gives Left, 2 gives Up and 3
        /// gives Down, and any other value, such as 7 or -1, also gives Right.
        /// </summary>
        public ArrowDirection GetDirection()
        {
            switch (index)
            {
                case 0:
                    return ArrowDirection.Right;
                case 1:
                    return ArrowDirection.Left;
                case 2:
                    return ArrowDirection.Up;
                case 3:
                    return ArrowDirection.Down;
                default:
                    return ArrowDirection.Right;
            }
        }
        public override char this[int index]
        {
            // Unlike the other symbol tokens, the characters come from the string
            // StringTable.GetString764 returns rather than from a CharacterTables field.
            get { return StringTable.GetString764()[index]; }
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.矢印字句; }
        }
    }
    internal class PeriodToken : 一文字記号字句
    {
        internal PeriodToken(int index) : base(index)
        {
        }
        public override char this[int index]
        {
            get { return CharacterTables.PeriodChars[index]; }
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ピリオド字句; }
        }
    }
}
