// Stand-in for the native IM engine WChatCPPLib.dll and its server, which 001's WChatCppInner imports: the same
// exports and calling conventions, the protobuf messages of 001_WChatCPPWarpLib/proto (inputs length-delimited, as
// PBObjTools.GetBuf writes them), and an in-memory store per account in place of the engine's database and server.
// Callbacks are answered on the caller's thread, outside the store's lock.
#include <algorithm>
#include <chrono>
#include <cstdio>
#include <map>
#include <mutex>
#include <string>
#include <vector>
#include "draftInfo.pb.h"
#include "wchatMsg.pb.h"
#include "wchatPB.pb.h"

#ifdef _WIN32
#define API extern "C" __declspec(dllexport)
#define CB __stdcall
#else
#define API extern "C" __attribute__((visibility("default")))
#define CB
#endif

typedef long long i64;
typedef void(CB *ResultCb)(int errCode, const char *errMsg);
typedef void(CB *DataBufRetCb)(int retCode, const void *data, int len);
typedef void(CB *DataBufCb)(const void *data, int len);
typedef void(CB *StringBufRetCb)(int errCode, const char *errMsg, const void *data, int len);
typedef void(CB *StringBufCb)(const void *data, int len);
typedef void(CB *IntEnumRetCb)(int errCode, const char *errMsg, int value);
typedef void(CB *GetTalksCb)(int retCode, const void *data, int len, i64 unReadCount);
typedef void(CB *VoidCb)();

using namespace wchatPB;

// Bean/ErrCode.cs and Define.ConnectionStatus
enum { OK = 0, NO_USER = 4, INVALID_URL = 5, NOT_LOGGED_IN = 6, NETWORK_IS_DOWN = 7, IMTOKEN_IS_INVALID = 9,
       TALK_NOT_EXIST = 10, MSG_NOT_EXIST = 12, INVALID_ARGUMENT = 13, VALIDATE_CAPTCHA_FAIL = 40020 };
enum { DISCONNECTED = 0, CONNECTING = 2, CONNECTED = 3 };

static const char *kCaptchaPng =
    "iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAAAAACMmsGiAAAADklEQVR42mM4AQQMqAQAfRQMgbbgsWYAAAAASUVORK5CYII=";

struct StoredMsg { Msg msg; bool incoming; };
struct TalkRec { Talk talk; std::vector<StoredMsg> msgs; };
struct ContactRec { Contact contact; int black = 0, star = 0, attention = 0, silence = 0, notify = 0; };
struct Store { std::map<std::string, TalkRec> talks; std::map<std::string, ContactRec> contacts; };

static std::mutex mu;
static InitInfo initInfo;
static bool hasNet = true, loggedIn = false;
static int serverLevel = 0, meSource = 0;
static i64 httpFlag = 0, lastLocalId = 0, lastMsgId = 0, lastTalkLocalId = 0, lastCaptchaId = 0, lastCmdId = 0;
static std::string meId, meDevice, meToken, activeTalk;
static std::map<std::string, Store> stores;  // each account's talks and contacts, by Key of the account
static std::map<std::string, int> captchas, calls;
static StringBufCb loggerCb, recvCmdCb;
static IntEnumRetCb connCb;
static DataBufCb recvMsgCb, talkChangeCb, userInfoCb;
static VoidCb contactsCb;

static i64 Now() {
    return std::chrono::duration_cast<std::chrono::milliseconds>(
        std::chrono::system_clock::now().time_since_epoch()).count();
}
static std::string Str(const char *s) { return s ? s : ""; }
static std::string Key(const std::string &id, int source) { return std::to_string(source) + "_" + id; }
static bool IsMe(const std::string &id, int source) { return loggedIn && id == meId && source == meSource; }
// The logged-in account's store.
static Store &Mine() { return stores[Key(meId, meSource)]; }

// Reads a varint size, then that many bytes of message.
template <class T> static bool ParseBuf(const unsigned char *buf, T &out) {
    if (!buf) return false;
    uint32_t size = 0;
    int i = 0;
    unsigned char b;
    do {
        b = buf[i];
        size |= (uint32_t)(b & 0x7F) << (7 * i);
        i++;
    } while ((b & 0x80) && i < 5);
    return out.ParseFromArray(buf + i, (int)size);
}

static void Push(DataBufCb cb, const std::string &s) { if (cb) cb(s.data(), (int)s.size()); }

static void Log(const std::string &text) {
    StringMsg m;
    m.set_content(text);
    std::string s = m.SerializeAsString();
    if (loggerCb) loggerCb(s.data(), (int)s.size());
}

static std::string Json(const std::string &key, const std::string &value) {
    std::string out = "\"" + key + "\":\"";
    for (unsigned char c : value) {
        if (c == '"' || c == '\\') out += '\\';
        if (c < 0x20) {
            char hex[8];
            snprintf(hex, sizeof hex, "\\u%04x", c);
            out += hex;
        } else {
            out += (char)c;
        }
    }
    return out + "\"";
}

static ContactRec &ContactOf(const std::string &id, int source) {
    ContactRec &c = Mine().contacts[Key(id, source)];
    c.contact.set_user_id(id);
    c.contact.set_user_source(source);
    return c;
}

static TalkRec *FindTalk(const char *id, int source) {
    auto &talks = Mine().talks;
    auto it = talks.find(Key(Str(id), source));
    return it == talks.end() ? nullptr : &it->second;
}

static TalkRec &TalkOf(Store &s, const std::string &id, int source, int talkType) {
    TalkRec &t = s.talks[Key(id, source)];
    if (t.talk.talk_local_id() == 0) {
        t.talk.set_talk_local_id(++lastTalkLocalId);
        t.talk.set_talk_id(Key(id, source));
        t.talk.set_other_id(id);
        t.talk.set_other_source(source);
        t.talk.set_talk_type(talkType);
        t.talk.set_create_time(Now());
    }
    return t;
}

// The talk as the engine hands it out: its contact, last message and unread count filled in.
static Talk TalkView(const TalkRec &t) {
    Talk v = t.talk;
    i64 unread = 0;
    for (auto &s : t.msgs) unread += s.incoming && s.msg.read_status() == Msg::UNREAD;
    v.set_unread_msg_count(unread);
    v.set_contact_info_ready(1);
    *v.mutable_contact() = ContactOf(v.other_id(), v.other_source()).contact;
    if (!t.msgs.empty()) {
        v.set_last_msg_id(t.msgs.back().msg.local_id());
        *v.mutable_last_msg() = t.msgs.back().msg;
    }
    return v;
}

static std::string TalkListOf(const std::vector<const TalkRec *> &list) {
    TalkList l;
    for (auto t : list) *l.add_talks() = TalkView(*t);
    return l.SerializeAsString();
}

static void Touch(TalkRec &t, i64 time) {
    t.talk.set_talk_update_time(time);
    t.talk.set_talk_sort_time(time);
}

// Stores the message in the owner's talk with its other side: replaces the one with the same local id, or appends
// it under a new local id.
static TalkRec &StoreMsg(const std::string &owner, Msg &m, bool incoming) {
    bool toOwner = Key(m.to_id(), m.to_source()) == owner;
    TalkRec &t = TalkOf(stores[owner], toOwner ? m.sender_id() : m.to_id(), toOwner ? m.sender_source() : m.to_source(),
                        m.msg_type());
    if (m.update_time() == 0) m.set_update_time(Now());
    auto it = std::find_if(t.msgs.begin(), t.msgs.end(),
                           [&](const StoredMsg &s) { return m.local_id() > 0 && s.msg.local_id() == m.local_id(); });
    if (it == t.msgs.end()) {
        m.set_local_id(++lastLocalId);
        t.msgs.push_back({m, incoming});
    } else {
        *it = {m, incoming};
    }
    Touch(t, m.update_time());
    return t;
}

static void Ack(TalkRec &t) {
    for (auto &s : t.msgs)
        if (s.incoming) s.msg.set_read_status(Msg::READ);
    if (!t.msgs.empty()) t.talk.set_last_showed_msg_id(t.msgs.back().msg.local_id());
}

static void Connected(IntEnumRetCb cb) {
    if (!cb) return;
    cb(OK, "", CONNECTING);
    cb(OK, "", CONNECTED);
}

API void SetLogger(StringBufCb cb) { loggerCb = cb; }

API void Init(const unsigned char *initInfoBuf) {
    {
        std::lock_guard<std::mutex> lock(mu);
        ParseBuf(initInfoBuf, initInfo);
    }
    Log("Init " + initInfo.app_name() + " " + initInfo.app_version() + " dir:" + initInfo.app_data_dir());
}

API void SetServerLevel(int level) { serverLevel = level; }

API void SetHttpExtendFlag(i64 flag) { httpFlag = flag; }

API void SetNetworkStatus(int net) {
    IntEnumRetCb cb;
    bool changed;
    {
        std::lock_guard<std::mutex> lock(mu);
        changed = loggedIn && hasNet != (net != 0);
        hasNet = net != 0;
        cb = connCb;
    }
    if (!changed || !cb) return;
    if (net) Connected(cb);
    else cb(NETWORK_IS_DOWN, "network is down", DISCONNECTED);
}

API void LoginAsync(const char *userId, int userSource, const char *deviceId, const char *authToken,
                    const char *imToken, ResultCb cb) {
    Log("LoginAsync " + Key(Str(userId), userSource));
    int code = OK;
    const char *msg = "";
    IntEnumRetCb conn;
    {
        std::lock_guard<std::mutex> lock(mu);
        if (Str(imToken).empty()) code = IMTOKEN_IS_INVALID, msg = "im token is empty";
        else if (Str(userId).empty()) code = NO_USER, msg = "user is empty";
        else if (!hasNet) code = NETWORK_IS_DOWN, msg = "network is down";
        else meId = userId, meSource = userSource, meDevice = Str(deviceId), meToken = imToken, loggedIn = true;
        conn = connCb;
    }
    if (code == OK) Connected(conn);
    if (cb) cb(code, msg);
}

API void ReLoginAsync(ResultCb cb) {
    int code = OK;
    IntEnumRetCb conn;
    {
        std::lock_guard<std::mutex> lock(mu);
        if (meToken.empty()) code = NO_USER;
        else if (!hasNet) code = NETWORK_IS_DOWN;
        else loggedIn = true;
        conn = connCb;
    }
    if (code == OK) Connected(conn);
    if (cb) cb(code, code == OK ? "" : "relogin failed");
}

API void Cleanup() {
    bool was;
    IntEnumRetCb conn;
    {
        std::lock_guard<std::mutex> lock(mu);
        was = loggedIn;
        loggedIn = false;
        meId.clear(), meToken.clear(), meDevice.clear(), activeTalk.clear();
        conn = connCb;
    }
    if (was && conn) conn(OK, "", DISCONNECTED);
}

API void RegConnectionCb(IntEnumRetCb cb) { connCb = cb; }
API void RegRecvMsgCb(DataBufCb cb) { recvMsgCb = cb; }
API void RegRecvCmdCb(StringBufCb cb) { recvCmdCb = cb; }
API void RegTalkChangeCb(DataBufCb cb) { talkChangeCb = cb; }
API void RegContactsChangeCb(VoidCb cb) { contactsCb = cb; }
API void RegUserInfoChangedCb(DataBufCb cb) { userInfoCb = cb; }

// The page holding every unread message, filled up to count with the ones before.
API void GetFirstUnreadPageAsync(const char *toId, int toSource, int count, DataBufRetCb cb) {
    std::string out;
    {
        std::lock_guard<std::mutex> lock(mu);
        MsgList l;
        if (TalkRec *t = FindTalk(toId, toSource)) {
            size_t firstUnread = std::find_if(t->msgs.begin(), t->msgs.end(), [](const StoredMsg &s) {
                                return s.incoming && s.msg.read_status() == Msg::UNREAD;
                            }) - t->msgs.begin();
            size_t i = std::min(firstUnread, t->msgs.size() - std::min(t->msgs.size(), (size_t)std::max(count, 0)));
            for (; i < t->msgs.size(); i++) *l.add_msgs() = t->msgs[i].msg;
        }
        out = l.SerializeAsString();
    }
    if (cb) cb(OK, out.data(), (int)out.size());
}

API void SendAsync(const unsigned char *msgPbData, DataBufRetCb cb) {
    Msg m;
    int code = OK;
    bool toMe = false;
    std::string out, talk;
    DataBufCb recv, change;
    {
        std::lock_guard<std::mutex> lock(mu);
        if (!ParseBuf(msgPbData, m) || m.sender_id().empty() || m.to_id().empty()) code = INVALID_ARGUMENT;
        else if (!loggedIn) code = NOT_LOGGED_IN;
        else if (!hasNet) code = NETWORK_IS_DOWN;
        if (code == OK) {
            toMe = IsMe(m.to_id(), m.to_source());
            if (m.msg_id() == 0) m.set_msg_id(++lastMsgId);
            m.set_send_status(Msg::SENT);
            m.set_update_time(Now());
            if (toMe) m.set_read_status(Msg::UNREAD);
            talk = TalkListOf({&StoreMsg(Key(meId, meSource), m, toMe)});
            if (!toMe) {
                // The server keeps it for its receiver: unread in the receiver's talk with the sender, under the
                // receiver's own local id.
                Msg in = m;
                in.set_local_id(0);
                in.set_read_status(Msg::UNREAD);
                StoreMsg(Key(m.to_id(), m.to_source()), in, true);
            }
        } else {
            m.set_send_status(Msg::SEND_FAILED);
        }
        out = m.SerializeAsString();
        recv = recvMsgCb, change = talkChangeCb;
    }
    if (cb) cb(code, out.data(), (int)out.size());
    if (code != OK) return;
    Push(change, talk);
    if (toMe) Push(recv, out);
}

static void Save(const unsigned char *msgPbData, DataBufRetCb cb, bool fake) {
    Msg m;
    int code = OK;
    std::string out, talk;
    DataBufCb change;
    {
        std::lock_guard<std::mutex> lock(mu);
        if (!ParseBuf(msgPbData, m) || m.to_id().empty()) {
            code = INVALID_ARGUMENT;
        } else {
            if (fake) m.set_send_status(Msg::FAKE_MSG);
            talk = TalkListOf({&StoreMsg(Key(meId, meSource), m, false)});
            out = m.SerializeAsString();
        }
        change = talkChangeCb;
    }
    if (cb) cb(code, out.data(), (int)out.size());
    if (code == OK) Push(change, talk);
}

API void SaveAsync(const unsigned char *msgPbData, DataBufRetCb cb) { Save(msgPbData, cb, false); }
API void SaveFakeMsg(const unsigned char *msgPbData, DataBufRetCb cb) { Save(msgPbData, cb, true); }

API void UpdateSendStatusWithLocalId(const char *otherId, int otherSource, i64 localId, int sendStatus) {
    std::lock_guard<std::mutex> lock(mu);
    TalkRec *t = FindTalk(otherId, otherSource);
    if (!t || !Msg::SendStatus_IsValid(sendStatus)) return;
    for (auto &s : t->msgs)
        if (s.msg.local_id() == localId) s.msg.set_send_status((Msg::SendStatus)sendStatus);
}

API void DeleteMsgAsync(const char *otherId, int otherSource, i64 localId, ResultCb cb) {
    int code = MSG_NOT_EXIST;
    std::string talk;
    DataBufCb change;
    {
        std::lock_guard<std::mutex> lock(mu);
        if (TalkRec *t = FindTalk(otherId, otherSource)) {
            auto it = std::find_if(t->msgs.begin(), t->msgs.end(),
                                   [&](const StoredMsg &s) { return s.msg.local_id() == localId; });
            if (it != t->msgs.end()) {
                t->msgs.erase(it);
                code = OK;
                talk = TalkListOf({t});
            }
        }
        change = talkChangeCb;
    }
    if (cb) cb(code, code == OK ? "" : "message not exist");
    if (code == OK) Push(change, talk);
}

API void ActiveTalk(const char *toId, int toSource) {
    std::lock_guard<std::mutex> lock(mu);
    activeTalk = Key(Str(toId), toSource);
}

API void DeactiveTalk(const char *toId, int toSource) {
    std::lock_guard<std::mutex> lock(mu);
    if (activeTalk == Key(Str(toId), toSource)) activeTalk.clear();
}

API void GetTalkAsync(const char *toId, int toSource, DataBufRetCb cb) {
    std::string out;
    bool found;
    {
        std::lock_guard<std::mutex> lock(mu);
        TalkRec *t = FindTalk(toId, toSource);
        found = t != nullptr;
        if (found) out = TalkView(*t).SerializeAsString();
    }
    if (cb) cb(found ? OK : TALK_NOT_EXIST, out.data(), (int)out.size());
}

// Talks of the given types (all when none given), the top ones first, then the latest; at most maxCount when > 0.
API void GetTalksAsync(const int *msgTypes, unsigned int msgTypesLen, i64 maxCount, GetTalksCb cb) {
    std::string out;
    i64 unread = 0;
    {
        std::lock_guard<std::mutex> lock(mu);
        std::vector<Talk> list;
        for (auto &kv : Mine().talks) {
            int type = kv.second.talk.talk_type();
            if (msgTypesLen == 0 || std::find(msgTypes, msgTypes + msgTypesLen, type) != msgTypes + msgTypesLen)
                list.push_back(TalkView(kv.second));
        }
        std::sort(list.begin(), list.end(), [](const Talk &a, const Talk &b) {
            return a.top() != b.top() ? a.top() > b.top() : a.talk_sort_time() > b.talk_sort_time();
        });
        if (maxCount > 0 && (i64)list.size() > maxCount) list.resize(maxCount);
        TalkList l;
        for (auto &t : list) {
            unread += t.unread_msg_count();
            *l.add_talks() = t;
        }
        out = l.SerializeAsString();
    }
    if (cb) cb(OK, out.data(), (int)out.size(), unread);
}

API void DeleteTalksAsync(const char **ids, const int *sources, int userCount, ResultCb cb) {
    {
        std::lock_guard<std::mutex> lock(mu);
        for (int i = 0; i < userCount; i++) Mine().talks.erase(Key(Str(ids[i]), sources[i]));
    }
    if (cb) cb(OK, "");
}

static void UserInfoBatch(const char **ids, const int *sources, int userCount, DataBufRetCb cb) {
    std::string out;
    {
        std::lock_guard<std::mutex> lock(mu);
        ContactList l;
        for (int i = 0; i < userCount; i++) *l.add_contacts() = ContactOf(Str(ids[i]), sources[i]).contact;
        out = l.SerializeAsString();
    }
    if (cb) cb(OK, out.data(), (int)out.size());
}

API void GetUserInfoBatchAsync(const char **ids, const int *sources, int userCount, DataBufRetCb cb) {
    UserInfoBatch(ids, sources, userCount, cb);
}

API void GetRemoteUserInfoBatchAsync(const char **ids, const int *sources, int userCount, DataBufRetCb cb) {
    UserInfoBatch(ids, sources, userCount, cb);
}

static void SetFlag(const char *id, int source, int ContactRec::*flag, int value, ResultCb cb) {
    VoidCb changed;
    {
        std::lock_guard<std::mutex> lock(mu);
        ContactOf(Str(id), source).*flag = value;
        changed = contactsCb;
    }
    if (cb) cb(OK, "");
    if (changed) changed();
}

API void AddBlackListAsync(const char *id, int source, ResultCb cb) { SetFlag(id, source, &ContactRec::black, 1, cb); }
API void DeleteBlackListAsync(const char *id, int source, ResultCb cb) { SetFlag(id, source, &ContactRec::black, 0, cb); }
API void StarAsync(const char *id, int source, ResultCb cb) { SetFlag(id, source, &ContactRec::star, 1, cb); }
API void UnStarAsync(const char *id, int source, ResultCb cb) { SetFlag(id, source, &ContactRec::star, 0, cb); }
API void AttentionAsync(const char *id, int source, ResultCb cb) { SetFlag(id, source, &ContactRec::attention, 1, cb); }
API void UnAttentionAsync(const char *id, int source, ResultCb cb) { SetFlag(id, source, &ContactRec::attention, 0, cb); }
API void setSilenceAsync(const char *id, int source, int silence, ResultCb cb) {
    SetFlag(id, source, &ContactRec::silence, silence, cb);
}

API void IsBlackedAsync(const char *id, int source, IntEnumRetCb cb) {
    int black;
    {
        std::lock_guard<std::mutex> lock(mu);
        black = ContactOf(Str(id), source).black;
    }
    if (cb) cb(OK, "", black);
}

API void RegistUserRefreshNotification(const char *id, int source) {
    std::lock_guard<std::mutex> lock(mu);
    ContactOf(Str(id), source).notify = 1;
}

API void UnregistUserRefreshNotification(const char *id, int source) {
    std::lock_guard<std::mutex> lock(mu);
    ContactOf(Str(id), source).notify = 0;
}

// A changed remark reaches the user-info callback when that user's refresh notification is registered, and the
// talk with that user, which carries the contact, through the talk-change callback.
API void RemarkAsync(const char *id, int source, const char *guestName, const char *remarkInfo, ResultCb cb) {
    std::string changed, talk;
    bool notify;
    DataBufCb userCb, change;
    VoidCb contactsChanged;
    {
        std::lock_guard<std::mutex> lock(mu);
        ContactRec &c = ContactOf(Str(id), source);
        c.contact.set_remark_name(Str(guestName));
        c.contact.set_remark_info(Str(remarkInfo));
        ContactList l;
        *l.add_contacts() = c.contact;
        changed = l.SerializeAsString();
        notify = c.notify;
        if (TalkRec *t = FindTalk(id, source)) talk = TalkListOf({t});
        userCb = userInfoCb, contactsChanged = contactsCb, change = talkChangeCb;
    }
    if (cb) cb(OK, "");
    if (notify) Push(userCb, changed);
    if (contactsChanged) contactsChanged();
    if (!talk.empty()) Push(change, talk);
}

API void setTopAsync(const char *id, int source, int top, ResultCb cb) {
    std::string talk;
    DataBufCb change;
    {
        std::lock_guard<std::mutex> lock(mu);
        if (TalkRec *t = FindTalk(id, source)) {
            t->talk.set_top(top);
            talk = TalkListOf({t});
        }
        change = talkChangeCb;
    }
    if (cb) cb(talk.empty() ? TALK_NOT_EXIST : OK, talk.empty() ? "talk not exist" : "");
    if (!talk.empty()) Push(change, talk);
}

API void AckTalksShowAsync(const char **ids, const int *sources, int userCount) {
    std::string talk;
    DataBufCb change;
    {
        std::lock_guard<std::mutex> lock(mu);
        std::vector<const TalkRec *> acked;
        for (int i = 0; i < userCount; i++)
            if (TalkRec *t = FindTalk(ids[i], sources[i])) Ack(*t), acked.push_back(t);
        if (!acked.empty()) talk = TalkListOf(acked);
        change = talkChangeCb;
    }
    if (!talk.empty()) Push(change, talk);
}

API void AckTalkShowAsync(const char *toId, int toSource) {
    const char *ids[] = {toId};
    AckTalksShowAsync(ids, &toSource, 1);
}

// Messages before lastLocalId (all when it is <= 0), the last count of them.
API void GetHistoryMsgsAsync(const char *otherId, int otherSource, i64 lastLocalId, unsigned int count,
                             DataBufRetCb cb) {
    std::string out;
    {
        std::lock_guard<std::mutex> lock(mu);
        MsgList l;
        if (TalkRec *t = FindTalk(otherId, otherSource)) {
            std::vector<const Msg *> before;
            for (auto &s : t->msgs)
                if (lastLocalId <= 0 || s.msg.local_id() < lastLocalId) before.push_back(&s.msg);
            for (size_t i = before.size() > count ? before.size() - count : 0; i < before.size(); i++)
                *l.add_msgs() = *before[i];
        }
        out = l.SerializeAsString();
    }
    if (cb) cb(OK, out.data(), (int)out.size());
}

// Messages after lastLocalId, the first count of them.
API void GetHistoryMsgsAfterAsync(const char *otherId, int otherSource, i64 lastLocalId, unsigned int count,
                                  DataBufRetCb cb) {
    std::string out;
    {
        std::lock_guard<std::mutex> lock(mu);
        MsgList l;
        if (TalkRec *t = FindTalk(otherId, otherSource))
            for (auto &s : t->msgs)
                if (s.msg.local_id() > lastLocalId && (unsigned int)l.msgs_size() < count) *l.add_msgs() = s.msg;
        out = l.SerializeAsString();
    }
    if (cb) cb(OK, out.data(), (int)out.size());
}

// The session's server answers the two captcha paths; any other path is an invalid url.
API void RequestSession(const char *uri, int isGetMethod, const char **keys, const char **values, int mapSize,
                        StringBufRetCb cb) {
    std::map<std::string, std::string> param;
    for (int i = 0; i < mapSize; i++) param[Str(keys[i])] = Str(values[i]);
    auto get = [&](const char *a, const char *b) { return param.count(a) ? param[a] : param[b]; };
    std::string path = Str(uri), err, body;
    int code = OK;
    {
        std::lock_guard<std::mutex> lock(mu);
        if (!loggedIn) {
            code = NOT_LOGGED_IN, err = "not logged in";
        } else if (path == "/msg/get_captcha") {
            std::string id = std::to_string(++lastCaptchaId);
            captchas[id] = 1;
            body = "{\"error_code\":0,\"error_msg\":\"\"," + Json("response_id", id) + "," +
                   Json("pic_base64_data", kCaptchaPng) + "}";
        } else if (path == "/msg/validate_captcha") {
            bool valid = !get("userInput", "successToken").empty() && captchas.erase(get("responseId", "sessionId"));
            body = valid ? "{\"error_code\":0,\"error_msg\":\"\"}"
                         : "{\"error_code\":" + std::to_string(VALIDATE_CAPTCHA_FAIL) + ",\"error_msg\":\"captcha not valid\"}";
        } else {
            code = INVALID_URL, err = "invalid url " + path;
        }
    }
    StringMsg m;
    m.set_content(body);
    std::string out = m.SerializeAsString();
    if (cb) cb(code, err.c_str(), out.data(), (int)out.size());
}

// Starts a call: the answer is the CALL command sent to the callee, which is pushed as a command when the callee
// is the logged-in user.
API void VideoCall(const char *toId, int toSource, const char *roomId, const char *callType, const char *extend,
                   StringBufRetCb cb) {
    int code = OK;
    bool toMe = false;
    std::string err, cmd;
    StringBufCb cmdCb;
    {
        std::lock_guard<std::mutex> lock(mu);
        if (!loggedIn) {
            code = NOT_LOGGED_IN, err = "not logged in";
        } else {
            cmd = "{\"name\":\"CALL\",\"data\":{" + Json("sender_id", meId) + ",\"sender_source\":" +
                  std::to_string(meSource) + "," + Json("to_id", Str(toId)) + ",\"to_source\":" +
                  std::to_string(toSource) + "," + Json("cmd_id", std::to_string(++lastCmdId)) + "," +
                  Json("room_id", Str(roomId)) + "," + Json("create_time", std::to_string(Now())) + "," +
                  Json("call_type", Str(callType)) + "," + Json("extend", Str(extend)) + "}}";
            calls[Str(roomId)] = 0;
            toMe = IsMe(Str(toId), toSource);
        }
        cmdCb = recvCmdCb;
    }
    StringMsg m;
    m.set_content(cmd);
    std::string out = m.SerializeAsString();
    if (cb) cb(code, err.c_str(), out.data(), (int)out.size());
    if (toMe && cmdCb) cmdCb(out.data(), (int)out.size());
}

API void UpdateVideoCall(const char *senderId, int senderSource, const char *toId, int toSource, const char *roomId,
                         i64 duration, const char *endDesc, int status, const char *callType, const char *extend,
                         ResultCb cb) {
    {
        std::lock_guard<std::mutex> lock(mu);
        calls[Str(roomId)] = status;
    }
    if (cb) cb(OK, "");
}

API void SetDraftAsync(const unsigned char *draftInfoBuf, ResultCb cb) {
    DraftInfo d;
    std::string talk;
    DataBufCb change;
    {
        std::lock_guard<std::mutex> lock(mu);
        if (ParseBuf(draftInfoBuf, d) && !d.to_id().empty()) {
            TalkRec &t = TalkOf(Mine(), d.to_id(), d.to_source(), d.talk_type());
            t.talk.set_draft(d.draft());
            t.talk.set_talk_update_time(Now());
            talk = TalkListOf({&t});
        }
        change = talkChangeCb;
    }
    if (cb) cb(talk.empty() ? INVALID_ARGUMENT : OK, talk.empty() ? "invalid draft" : "");
    if (!talk.empty()) Push(change, talk);
}
