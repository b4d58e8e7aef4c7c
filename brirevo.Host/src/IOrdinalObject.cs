/*
 * Declares read-only lookup of an object by integer index and measureWord string.
 */
namespace Landero;
[除外]
public interface IOrdinalObject
{
    object this[int index, string measureWord] { get; }
}
