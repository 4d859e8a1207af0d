/*
 * Defines callback-style storage for fast replies: add, update, delete and fetch. Each operation
 * reports through its own success and failure delegate rather than a return value.
 */
using System;
using System.Collections.Generic;
using Renveto.IMUILib.Chat.Data.FastReply.Bean;

namespace Renveto.IMUILib.Chat.Data.FastReply
{
    public interface IFastReplyDataSource
    {
        /// <summary>
        /// On success, the add call passes the created entry as a ReplyAddBean.
        /// </summary>
        void AddFastReply(string message, AddFastReplySuccess success, AddFastReplyFailed failed);

        /// <summary>
        /// Update and delete find the entry by messageId, and their success callbacks carry no
        /// data.
        /// </summary>
        void UpdateFastReply(string messageId, string message, UpdateFastReplySuccess success, UpdateFastReplyFailed failed);


        void DeleteFastReply(string messageId, DeleteFastReplySuccess success, DeleteFastReplyFailed failed);


        void GetFastReply(GetFastReplySuccess success, GetFastReplyFailed failed);

    }

    public delegate void AddFastReplySuccess(ReplyAddBean data);
    public delegate void AddFastReplyFailed(Exception exception);

    public delegate void UpdateFastReplySuccess();
    public delegate void UpdateFastReplyFailed(Exception exception);

    public delegate void DeleteFastReplySuccess();
    public delegate void DeleteFastReplyFailed(Exception exception);


    /// <summary>
    /// Every failure delegate receives an Exception.
    /// </summary>
    public delegate void GetFastReplySuccess(List<ReplyGetData> datas);
    public delegate void GetFastReplyFailed(Exception exception);
}
