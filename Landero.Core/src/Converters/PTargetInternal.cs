using Landero;
using Landero.Model;
using Landero.TypeModel;

namespace Converters
{
    /// <summary>
    /// The target a plug-in method asks for as PTarget: the object written before の (or the
    /// value itself when nothing is) and the element named after it (a member or a value).
    /// Both are evaluated when asked for.
    /// </summary>
    internal sealed class PTargetInternal : PTarget
    {
        private readonly ScriptScope scope;
        private readonly IPhrase receiverPhrase;
        private readonly IPhrase elementPhrase;

        internal PTargetInternal(ScriptScope scope, IPhrase receiverPhrase, IPhrase elementPhrase)
        {
            this.scope = scope;
            this.receiverPhrase = receiverPhrase;
            this.elementPhrase = elementPhrase;
        }

        public override T GetTargetObject<T>()
        {
            scope.EvaluateValue(receiverPhrase ?? elementPhrase, out ILanderoValue value);
            return PConverter.CastTo<T>(value);
        }

        public override T GetElement<T>()
        {
            ILanderoValue value;
            if (receiverPhrase == null)
            {
                scope.EvaluateValue(elementPhrase, out value);
                return PConverter.CastTo<T>(value);
            }
            if (!scope.EvaluateValue(receiverPhrase, out ILanderoValue receiver) || receiver == null)
            {
                return default(T);
            }
            if (receiver.LanderoType.TryGetAttributeMember(elementPhrase.ActualText, out IPMemberInfo member))
            {
                value = member is IPPropertyInfo
                    ? receiver.LanderoType.GetPropertyValue(receiver, (IPPropertyInfo)member, scope)
                    : receiver.LanderoType.GetFieldValue(receiver, member as IPField);
            }
            // Else the element is the value written, as a compiled program gives it (PTargetRuntime): the column of
            // 「表の2列」, the point of 「キャンバス1の{150,150}」 (an index of the receiver was #130).
            else if (!scope.EvaluateValue(elementPhrase, out value))
            {
                return default(T);
            }
            return PConverter.CastTo<T>(value);
        }
    }
}
