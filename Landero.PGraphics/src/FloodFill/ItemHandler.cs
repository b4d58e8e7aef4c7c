/*
 * Defines a callback signature receiving a sender and exception event arguments.
 */
namespace FloodFill
{
    internal delegate void ItemHandler(object sender, ExceptionEventArgs e);
}
