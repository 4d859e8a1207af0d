/*
 * Sets a tag, given by a numeric tagId, on the user given by cUserId. It reports a UserTagBean or
 * an Exception through callbacks.
 */
using System;
using Renveto.IMUILib.Chat.Data.Tag.Task;

namespace Renveto.IMUILib.Chat.Data.Tag
{
    public interface IUserTagDataSource
    {
        void SetUserTag(string cUserId, int tagId, SetUserTagSuccess success, SetUserTagFailed failed);
    }

    // Failed回调
    public delegate void SetUserTagFailed(Exception exception);
    // Success回调
    public delegate void SetUserTagSuccess(UserTagBean data);
}
