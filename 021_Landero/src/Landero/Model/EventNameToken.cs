using Landero.Model.Phrase;
using Landero.Parser;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// Event handler name that carries its event info; it has no value type.
    /// </summary>
    public class EventNameToken : TerminalToken
    {
        IPEventInfo _EventInfo;

        internal EventNameToken(string text, IPEventInfo eventInfo)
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
            // An event name is not a value, so it has no type.
            return null;
        }
    }

    /// <summary>
    /// Name of an enum member.
    /// </summary>
    public class EnumNameToken : TerminalToken
    {
        internal EnumNameToken(string text)
            : base(text)
        {
        }


        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.EnumNameToken;
            }
        }
    }

    /// <summary>
    /// Name of a named constant.
    /// </summary>
    public class ConstValueNameToken : TerminalToken
    {
        internal ConstValueNameToken(string text)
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


    public class ConstTemplateKeyToken : TerminalToken
    {
        internal ConstTemplateKeyToken(string text)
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
