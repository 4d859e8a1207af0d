/*
 * Contract with one method, which resets a list's data source.
 */
namespace Renveto.IMUILib.List.Interfaces
{
    interface IIMListManager
    {
        void resetDataSource();
    }
}
