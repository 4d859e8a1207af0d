using System;
using System.Collections.Generic;


namespace Renveto.IMUILib.position
{
    /// <summary>
    /// 职位成功回调
    /// </summary>
    /// <param name="positionlists"></param>
    public delegate void OnPositionBeanSuccess(List<Positionlist> positionlists);

    /// <summary>
    /// 职位失败回调
    /// </summary>
    /// <param name="exception"></param>
    public delegate void OnPositionBeanFailed(Exception exception);

    /// <summary>
    /// Loads position data; results come through the position delegates above.
    /// </summary>
    interface IPositionDataSource
    {
        /// <summary>
        /// Requests the position list from the server.
        /// </summary>
        void GetRemotePositionData();
    }
}
