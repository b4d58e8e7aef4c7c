
/*
 * Phrase that hands both child phrases to 属性値代入句 and reports its type as AssignPropertyLiteral.
 */
namespace Landero.Model
{
   public class AssignPropertyLiteralPhrase : 属性値代入句,IExpressionPhrase
   {
      internal AssignPropertyLiteralPhrase(IPhrase c, IPhrase d) : base(c, d)
      {
         
      }

      public override PhraseTypes PhraseType => PhraseTypes.AssignPropertyLiteral;
   }
}
