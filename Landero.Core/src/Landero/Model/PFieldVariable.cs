/*
 * Holds one field declared by a class: its access modifier, field access type, declaring
 * construct, static flag, annotation and storage offset. The field is allocated once an offset
 * other than -1 has been assigned. The script-callable 取得 and 設定 reach the value through the
 * target object's scope, using this definition as the key. SetPendingType lets the field's type be
 * supplied after construction.
 */
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// クラスのフィールド変数定義を表します。
    /// </summary>
    [種類("フィールド変数定義")]
    public class フィールド変数定義 : PVariable, IPField, IPendingType
    {
        /// <summary>
        /// The access modifier; Modifier reads it and can replace it after construction.
        /// </summary>
        AccessModifiers atttr;
        /// <summary>
        /// The field access type, readable only through MyAccessType.
        /// </summary>
        FieldAccessTypes fat;
        /// <summary>
        /// The declaring construct, which both Owner and DeclaringType return.
        /// </summary>
        Construct declType;
        bool isStatic;
        string annotation;

        // Offset of the field. 
        internal int offset = -1;

        /// <summary>
        /// newVar becomes the access modifier and koList the field access type, matching the order
        /// in which they are stored.
        /// </summary>
        internal フィールド変数定義(string name, PType type,
            AccessModifiers newVar, FieldAccessTypes koList, Construct declaringType)
            : base(name, type)
        {
            this.atttr = newVar;
            this.fat = koList;
            this.declType = declaringType;
        }

        /// <summary>
        /// このフィールドが持つ属性を示す文字列を得るか設定します。
        /// </summary>
        [設定項目("属性")]
        public string Annotation
        {
            get { return this.annotation; }
            set { this.annotation = value; }
        }

        /// <inheritdoc />
        public override bool IsAllocated
        {
            // Only -1 means unallocated, so an offset of 0 counts as allocated.
            get { return offset != -1; }
        }

        internal FieldAccessTypes MyAccessType
        {
            get { return this.fat; }
        }

        /// <summary>
        /// 宣言で初期値が与えられているかどうかを取得または設定します。与えられていれば翻訳時に既定値を代入しません。
        /// </summary>
        public bool HasInitialValue { get; set; }

        /// <summary>
        /// この<see cref="フィールド変数定義"/>が、プロダイアにおいて静的に(共有して)扱われるかどうかを取得するか設定します。
        /// </summary>
        public bool IsStatic
        {
            get { return isStatic; }
            set { isStatic = value; }
        }

        /// <summary>
        /// 読み仮名は定義できません。
        /// Not to be implemented.
        /// </summary>
        /// <value>
        /// <see langword="null"/>。
        /// </value>
        public string Yomigana
        {
            // The getter always returns null and the setter drops its value, so a field never has
            // a reading.
            get { return null; }
            set { /* Not to be implemented. */ }
        }

        /// <summary>
        /// 静的なフィールドの場合は「静的フィールド」文字列を、ない場合は「フィールド」文字列を基底の表示状態に付けて取得します。
        /// </summary>
        public override string DisplayMode
        {
            get
            {
                // The suffix is appended to the base text, so a static field shows base +
                // "静的フィールド" and any other field shows base + "フィールド".
                if (this.isStatic)
                {
                    return base.DisplayMode + "静的フィールド";
                }
                return base.DisplayMode + "フィールド";
            }
        }

        /// <summary>
        /// 属している宣言型を取得します。
        /// </summary>
        public override IDeclarationCode Owner
        {
            get { return declType; }
        }

        /// <summary>
        /// 変数の種類を取得します。
        /// </summary>
        public override VariableKind Kind
        {
            get
            {
                return VariableKind.Field;
            }
        }

        /// <summary>
        /// この<see cref="フィールド変数定義"/>オブジェクトへのアクセスがどのようにされるかを制御するアクセス修飾子を取得または設定します。
        /// </summary>
        /// <value>
        /// アクセス修飾子。
        /// </value>
        public AccessModifiers Modifier
        {
            get { return this.atttr; }
            set { this.atttr = value; }
        }

        /// <inheritdoc />
        public PType DeclaringType
        {
            get { return declType; }
        }

        public void SetPendingType(PType ptype)
        {
            // This forwards to the inherited SetType, so a type resolved later replaces the one
            // given at construction.
            SetType(ptype);
        }

        /// <summary>
        /// 指定したオブジェクトからこのフィールドの値を取得します。
        /// </summary>
        [手順名("取得"), 自分("を")]
        public ILanderoValue 取得([から] ILanderoValue target)
        {
            // The value is read from the target object's scope and returned through the out
            // parameter.
            ILanderoValue ipv;
            (target as PObjectConstruct).GetScope().ReadField(this, out ipv);
            return ipv;
        }

        /// <summary>
        /// 指定したオブジェクトのこのフィールドに値を設定します。
        /// </summary>
        [手順名("設定"), 自分("へ")]
        public void 設定([で] ILanderoValue target, [を] ILanderoValue value)
        {
            (target as PObjectConstruct).GetScope().AssignVariable(this, value);
        }
    }
}
