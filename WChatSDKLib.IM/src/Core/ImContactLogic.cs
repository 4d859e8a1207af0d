/*
 * Fetches contact details and remarks for users through the native WChat client and updates
 * remarks. FetchContact and FetchTargetRemark are layered on FetchContactBatch, each narrowing the
 * batch result. Every native call is queued on the worker pool, and results are delivered through
 * callbacks. The isOnlyRemote flag chooses between the remote-only batch lookup and the general
 * one.
 */
using System;
using System.Collections.Generic;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM.Core
{
    public class ImContactLogic : IContactApi
    {
        /// <summary>
        ///原先的get接口会降级为，本地获取接口，现在separate，使用remote进行远端获取
        ///考虑到其他接口的优先级，还是不要将级别差异化的接口同名，否则初级人员需要阅读太多复杂的接口定义来进行开发。
        /// </summary>
        public void FetchContactBatch(List<ImUser> users, ContactApiHelper.OnFetchContactsResult result, bool isOnlyRemote = false)
        {
            // The callback is checked before the list. A null list and an empty list both throw
            // ArgumentNullException.
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            if (users == null || users.Count <= 0)
            {
                throw new ArgumentNullException(nameof(users)); 
            }

            ImWorkerPool.Get().RunTask(() =>
            {
                // On success the contacts are converted with ImContact.FromList. Any other code
                // passes null instead of a list.
                WChatCPPWarpLib.WChatCpp.FetchContactsCb cb = (code, contacts) =>
                {
                    if (code == ErrCodeHelper.Code(ErrCode.SUCCEED))
                    {
                        result(code, ImContact.FromList(contacts));
                    }
                    else
                    {
                        result(code, null);
                    }
                };

                if (isOnlyRemote)
                {
                    ImSdkMgr.Instance.WChat.GetRemoteUserInfoBatchAsync(users, cb);
                }
                else
                {
                    ImSdkMgr.Instance.WChat.GetUserInfoBatchAsync(users, cb);
                }
            });
        }

        public void FetchContact(ImUser target, ContactApiHelper.OnFetchContactResult result, bool isOnlyRemote = false)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            // Wraps the single user in a one-element list. It reports the first contact, or null
            // when the list is null or empty, together with the batch code.
            FetchContactBatch(new List<ImUser> { target }, (code, contacts) =>
            {
                ImContact contact = null;
                if (contacts != null && contacts.Count > 0)
                {
                    contact = contacts[0];
                }

                result(code, contact);
            }, isOnlyRemote);
        }

        public void FetchTargetRemark(ImUser target, ContactApiHelper.OnFetchTargetRemarkResult result, bool isOnlyRemote = false)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            FetchContact(target, (code, contact) =>
            {
                // A missing contact yields a null remark along with the batch's code.
                result.Invoke(code, contact?.Remark);
                
            }, isOnlyRemote);
        }

        public void UpdateRemarkInfo(ImUser target, ImRemark remark, ContactApiHelper.ResultCallback resultCallback)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (remark == null)
            {
                throw new ArgumentNullException(nameof(remark));
            }

            ImWorkerPool.Get().RunTask(() =>
            {
                // A null RemarkName is sent as an empty string, alongside the full remark
                // serialized by ToJsonStr. resultCallback is optional.
                ImSdkMgr.Instance.WChat.RemarkAsync(target, remark.RemarkName ?? "", remark.ToJsonStr(), (code, msg) =>
                {
                    resultCallback?.Invoke(code, msg);
                });
            });
        }
    }
}
