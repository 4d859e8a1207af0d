/*
 * Defines a loggable message that renders its own text and chooses where ZLog sends it.
 */
namespace Renveto.DataServices.Core.Entity
{
    public interface IMessage
    {
        string ToStringMsg();

        OutType LogOutType();
    }

    public enum OutType
    {
        NONE = 0x1,
        CONSOLE = 0x2,
        XLOG_AND_CONSOLE = 0x3
    }
}
