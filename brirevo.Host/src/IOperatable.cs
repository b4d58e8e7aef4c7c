/*
 * Declares addition and subtraction that take and return another IOperatable.
 */
namespace Landero;
public interface IOperatable:ILanderoClass
{
    IOperatable Add(IOperatable away);
    IOperatable Subtract(IOperatable away);
}
