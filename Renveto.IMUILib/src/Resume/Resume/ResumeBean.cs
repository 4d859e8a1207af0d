/*
 * Plain data classes that describe one resume detail result. ResumeBean is the root and carries
 * three things: a ResumeInfo with the candidate's sections, a Pagejson with page-level state, and
 * a Header with city and category names. It also holds the font library key, URL and local file
 * name, plus a result code and message. Each section of ResumeInfo is a list of small holder
 * types. None of the classes has logic and every value is a public settable property, so reference
 * and string members stay null, and int and bool members keep their defaults, until something
 * assigns them.
 */
using System;
using System.Collections.Generic;

namespace Renveto.IMUILib.Resume.Resume
{
    /// <summary>
    /// Root object. The three font members belong together: ZPEncryptUtil.JointFontPath builds a
    /// local font path as a root folder plus the key plus ".ttf", the same shape as the file name
    /// described for fontPath.
    /// </summary>
    public class ResumeBean
    {
        /// <summary>
        /// Null when no resume content was assigned, so readers must check it before reaching into
        /// baseInfo or the section lists.
        /// </summary>
        public ResumeInfo resume { get; set; }
        /// <summary>
        /// Page-level state (download, delivery, phone protection, rebate) is kept here, apart from
        /// the resume content itself.
        /// </summary>
        public Pagejson pageJson { get; set; }
        public Header header { get; set; }
        /**
     * 字体库的key
     */
        public string fontKey { get; set; }
        /**
         * 字体库的url
         */
        public string fontUrl { get; set; }
        /**
         * 字体库文件的本地文件名(带.ttf后缀)
         */
        public string fontPath { get; set; }
        /**
     * 错误码
     * 12001的时候
     * 1、已投递
     * 2、12小时内未读
     * 3、简历过期
     * 4、已收藏
     */
        public int code { get; set; }
        /**
         * 错误码描述，错误时返回
         */
        public string message { get; set; }
    }

    /// <summary>
    /// Holds the resume sections. Each list may be null or empty on its own, so code that renders a
    /// section has to handle both cases. rid also appears on Pagejson, and nothing here checks that
    /// the two match.
    /// </summary>
    public class ResumeInfo
    {
        public string rid { get; set; }
        public Baseinfo baseInfo { get; set; }
        public Auth auth { get; set; }
        /// <summary>
        /// Items are Experience objects whose dates, worked years and salary are all strings,
        /// passed through as given rather than parsed.
        /// </summary>
        public List<Experience> experienceList { get; set; }
        public List<Project> projectList { get; set; }
        public List<Education> educationList { get; set; }
        public List<Scholarship> scholarshipList { get; set; }
        public List<Award> awardList { get; set; }
        public List<PerformanceBean> performanceList { get; set; }
        public List<Language> languageList { get; set; }
        public List<Certificate> certificateList { get; set; }
        public List<Skill> skillList { get; set; }
        /// <summary>
        /// Uses Advantage2list entries, which carry id, type, content and value, unlike
        /// Baseinfo.advantages, which is a bare list of strings.
        /// </summary>
        public List<Advantage2list> advantage2List { get; set; }
    }

    /// <summary>
    /// Personal summary of the candidate. Almost every value, including age, workYears and the
    /// dates, is a string, so any arithmetic or sorting needs parsing first. workType, source and
    /// gender are the only numbers and read as 0 when unset.
    /// </summary>
    public class Baseinfo
    {
        public string pic { get; set; }
        public string userName { get; set; }
        public string simpleName { get; set; }
        /// <summary>
        /// sex is text and gender is a number. They are separate members and nothing here keeps
        /// them consistent.
        /// </summary>
        public string sex { get; set; }
        public string age { get; set; }
        public string education { get; set; }
        public string workYears { get; set; }
        /// <summary>
        /// Declared as Object, so it holds whatever shape the source supplies, and callers need to
        /// test its runtime type before use.
        /// </summary>
        public Object nativePlace { get; set; }
        public string nowPlace { get; set; }
        public string updateDate { get; set; }
        public List<string> advantages { get; set; }
        public string targetCateNames { get; set; }
        public string targetAreaNames { get; set; }
        public string deliveryCateNames { get; set; }
        public string deliveryAreaNames { get; set; }
        public string salary { get; set; }
        public string letter { get; set; }
        /// <summary>
        /// A list of strings kept separate from pic, which is a single string.
        /// </summary>
        public List<String> photos { get; set; }
        public int workType { get; set; }
        public string selfMobile { get; set; }
        public string freeTime { get; set; }
        public string from { get; set; }
        public int source { get; set; }
        public int gender { get; set; }
        public string freshDate { get; set; }
    }

    /// <summary>
    /// Ten independent flags. A bool property starts as false, so any flag that is never assigned
    /// reads as false.
    /// </summary>
    public class Auth
    {
        public bool phoneAuth { get; set; }
        public bool idAuth { get; set; }
        public bool qqAuth { get; set; }
        public bool weChatAuth { get; set; }
        public bool cVipAuth { get; set; }
        public bool cVipIdentityAuth { get; set; }
        public bool cVipSesameAuth { get; set; }
        public bool cVipEducationAuth { get; set; }
        public bool cVipNoCriminalAuth { get; set; }
        public bool cVipDrivingAuth { get; set; }
    }

    /// <summary>
    /// Pairs a bool with an Object whose shape is left open, the same as Baseinfo.nativePlace.
    /// </summary>
    public class Shortparam
    {
        public bool hasCeping { get; set; }
        public Object qzbTag { get; set; }
    }

    /// <summary>
    /// Work history entry. The private fields sit behind plain get/set properties with no checks,
    /// so it behaves like auto-properties. Project, Scholarship, Award, Education and Language
    /// follow the same pattern.
    /// </summary>
    public class Experience
    {
        private string companyName;
        private string startDate;
        private string endDate;
        private string workedYears;
        private string salary;
        private string positionName;
        private string description;

        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        public string StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        public string EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        public string WorkedYears
        {
            get { return workedYears; }
            set { workedYears = value; }
        }

        public string Salary
        {
            get { return salary; }
            set { salary = value; }
        }

        public string PositionName
        {
            get { return positionName; }
            set { positionName = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
    }

    /// <summary>
    /// Holds the same three values as Education, but as lowercase auto-properties rather than
    /// field-backed PascalCase properties.
    /// </summary>
    public class Educationlist
    {
        public string school { get; set; }
        public string professional { get; set; }
        public string endDate { get; set; }
    }

    // 优势标签
    public class Advantage2list
    {
        public int id { get; set; }
        public int type { get; set; }
        public string content { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// State attached to the page rather than to the resume content. bizState is an int and
    /// privacyJobApplyStatus a string, and both are passed through as given.
    /// </summary>
    public class Pagejson
    {
        public string rid { get; set; }
        public int bizState { get; set; }
        public Resumedown resumeDown { get; set; }
        public Resumedelivery resumeDelivery { get; set; }
        public Phoneprotect phoneProtect { get; set; }
        public string privacyJobApplyStatus { get; set; }
        public RebateRecord rebateRecord { get; set; }
    }

    public class Resumedown
    {
        public string date { get; set; }
        public string svkey { get; set; }
    }

    public class Resumedelivery
    {
        public string date { get; set; }
        public int source { get; set; }
        public string title { get; set; }
        public string cateName { get; set; }
    }

    /// <summary>
    /// expireTime and state are strings, so comparing the expiry with the current time needs
    /// parsing first.
    /// </summary>
    public class Phoneprotect
    {
        public string number { get; set; }
        public string expireTime { get; set; }
        public string state { get; set; }
    }

    /// <summary>
    /// When unassigned, rebateCount is 0, isRebate is false and rebateReason is null.
    /// </summary>
    public class RebateRecord
    {
        public bool isRebate { get; set; }
        public int rebateCount { get; set; }
        public string rebateReason { get; set; }
    }

    /// <summary>
    /// Four display names for city and category, all strings and null when absent.
    /// </summary>
    public class Header
    {
        public string cityName { get; set; }
        public string cityListName { get; set; }
        public string cateName { get; set; }
        public string cateListName { get; set; }
    }

    public class Project
    {
        private string projectName;
        private string startDate;
        private string endDate;
        private string introduction;
        private string others;

        public string ProjectName
        {
            get { return projectName; }
            set { projectName = value; }
        }

        public string StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        public string EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        public string Introduction
        {
            get { return introduction; }
            set { introduction = value; }
        }

        public string Others
        {
            get { return others; }
            set { others = value; }
        }
    }

    public class Scholarship
    {
        private string grade;
        private string level;
        private string times;

        public string Grade
        {
            get { return grade; }
            set { grade = value; }
        }

        public string Level
        {
            get { return level; }
            set { level = value; }
        }

        public string Times
        {
            get { return times; }
            set { times = value; }
        }
    }

    public class Award
    {
        private string date;
        private string grade;
        private string name;
        private string description;

        public string Date
        {
            get { return date; }
            set { date = value; }
        }

        public string Grade
        {
            get { return grade; }
            set { grade = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
    }

    public class Education
    {
        private string school;
        private string professional;
        private string endDate;

        public string School
        {
            get { return school; }
            set { school = value; }
        }

        public string Professional
        {
            get { return professional; }
            set { professional = value; }
        }

        public string EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }
    }

    public class Language 
    {
        private string type;
        private string listen;
        private string read;
        private string level;

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Listen
        {
            get { return listen; }
            set { listen = value; }
        }

        public string Read
        {
            get { return read; }
            set { read = value; }
        }

        public string Level
        {
            get { return level; }
            set { level = value; }
        }
    }
}
