/*
 * Defines four terminal token kinds that the parser makes for names: an event procedure name
 * carrying its IPEventInfo, an enum name carrying its PTypeEnum, a constant value name and a fixed
 * template key. Each differs from TerminalToken only in its PhraseType and, for the first two, in
 * the extra data and type it reports.
 */
using Landero.Model.Phrase;
using Landero.Parser;
using Landero.TypeModel;

namespace Landero.Model
{
    public class イベント手順名字句 : TerminalToken
    {
        IPEventInfo _EventInfo;

        internal イベント手順名字句(string text, IPEventInfo eventInfo)
            : base(text)
        {
            _EventInfo = eventInfo;
        }

        public IPEventInfo EventInfo
        {
            get
            {
                return _EventInfo;
            }
        }

        public override string DisplayText
        {
            get
            {
                // Shown as a fixed label whatever the source text, so every event procedure name
                // looks the same in display text.
                return "(イベント手順)";
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.EventNameToken;
            }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            // Reports no type, so callers asking for this token's value type get null.
            return null;
        }
    }

    public class 列挙体名字句 : TerminalToken
    {
        private readonly PTypeEnum enumType;

        internal 列挙体名字句(string text, PTypeEnum enumType)
            : base(text)
        {
            this.enumType = enumType;
        }

        /// <summary>
        /// The token takes the type of its enum; without one (a declared enum name) it has none.
        /// </summary>
        public override PType GetPType()
        {
            return enumType;
        }


        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.EnumNameToken;
            }
        }
    }

    public class 定数値名字句 : TerminalToken
    {
        internal 定数値名字句(string text)
            : base(text)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.ConstValueNameToken;
            }
        }
    }


    public class 定型字句 : TerminalToken
    {
        internal 定型字句(string text)
            : base(text)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.ConstTemplateKeyToken;
            }
        }
    }
}
