using Renveto.IMUILib.List.Bean;
using Renveto.IMUILib.List.Events;

namespace Renveto.IMUILib.List.Interfaces
{
    /// <summary>
    /// Manages the chat list.
    /// </summary>
    interface IIMListManager
    {
        /// <summary>
        /// Reloads the list from its data source.
        /// </summary>
        void resetDataSource();
    }
}
