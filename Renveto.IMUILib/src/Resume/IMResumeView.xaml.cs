using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Prism.Events;
using Renveto.IMUILib.Resume.Events;
using Renveto.IMUILib.Resume.Resume;
using Renveto.IMUILib.Resume.Resume.Remote;
using Renveto.IMUILib.Resume.Utils;
using Renveto.IMUILib.Resume.Views;

namespace Renveto.IMUILib.Resume
{
    /// <summary>
    /// 简历面板：展开时按RefreshResumeEvent加载对方简历，用CustomLayout排版
    /// </summary>
    public partial class IMResumeView : UserControl, IResumeContractView
    {
        private string resumeId;

        public IMResumeView(IEventAggregator ea)
        {
            InitializeComponent();
            // 头部的简历信息可能在后台线程回来
            ea.GetEvent<RefreshResumeEvent>().Subscribe(args => ZPVIP.Utils.Utils.InvokeOnUIThread(() => RefreshResume(args)));
        }

        private void RefreshResume(RefreshResumeArgs args)
        {
            if (!args.show || (args.hasResume && args.confusedResumeId == resumeId))
            {
                return;
            }
            resumeId = args.hasResume ? args.confusedResumeId : null;
            ResumePanel.Children.Clear();
            NumberButton.Visibility = Visibility.Collapsed;
            if (resumeId == null)
            {
                ShowText("对方已将简历设为不公开");
                return;
            }
            ShowText("简历加载中…");
            new ResumeEncryptData(this).LoadResumeData(resumeId, FonkeyStorage.Instance().GetFontkey());
        }

        private TextBlock ShowText(string text, double fontSize = 12, string fontKey = null, string fontPath = null)
        {
            var tb = new TextBlock { Text = text, FontSize = fontSize, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 10, 0, 0) };
            CustomLayout.SetCustomFont(fontKey, fontPath, tb);
            ResumePanel.Children.Add(tb);
            return tb;
        }

        private void AddSection(string title, IList list, UIElement layout)
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            ShowText(title, 14).FontWeight = FontWeights.Bold;
            ResumePanel.Children.Add(layout);
        }

        public void OnResumeCompleted(ResumeBean resumeBean)
        {
            ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
            {
                ResumePanel.Children.Clear();
                var resume = resumeBean.resume;
                var info = resume?.baseInfo;
                if (info == null)
                {
                    ShowText("简历加载失败");
                    return;
                }
                string key = resumeBean.fontKey, path = resumeBean.fontPath;
                ShowText(CustomLayout.StrEscape(info.userName), 18, key, path);
                ShowText(CustomLayout.StrEscape(info.age) + " · " + CustomLayout.StrEscape(info.education) + " · " + CustomLayout.StrEscape(info.workYears), 12, key, path);
                AddSection("个人优势", info.advantages, info.advantages == null ? null : CustomLayout.getAdvantagesLayout(info.advantages, key, path));
                AddSection("自我评价", resume.advantage2List, resume.advantage2List == null ? null : CustomLayout.getAdvantageLayout(resume.advantage2List, key, path));
                AddSection("工作经历", resume.experienceList, resume.experienceList == null ? null : CustomLayout.getExperienceLayout(resume.experienceList, key, path));
                AddSection("项目经历", resume.projectList, resume.projectList == null ? null : CustomLayout.getProjectLayout(resume.projectList, key, path));
                AddSection("教育经历", resume.educationList, resume.educationList == null ? null : CustomLayout.getEducationLayout(resume.educationList, key, path));
                if (resume.scholarshipList != null && resume.awardList != null && resume.performanceList != null)
                {
                    AddSection("在校情况", resume.scholarshipList, CustomLayout.getSchoolLayout(resume.scholarshipList, resume.awardList, resume.performanceList, key, path));
                }
                if (resume.certificateList != null && resume.skillList != null && resume.languageList != null)
                {
                    AddSection("证书技能", resume.certificateList, CustomLayout.getCertificateSkillsLayout(resume.certificateList, resume.skillList, resume.languageList, key, path));
                }
                AddSection("作品集", info.photos, info.photos == null ? null : CustomLayout.getPhotoLayout(info.photos));
                NumberButton.Visibility = Visibility.Visible;
            });
        }

        public void OnResumeError(int error, string errorMessage)
        {
            ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
            {
                ResumePanel.Children.Clear();
                ShowText(string.IsNullOrEmpty(errorMessage) ? "简历加载失败" : errorMessage);
            });
        }

        private void NumberButton_Click(object sender, RoutedEventArgs e)
        {
            new ResumeEncryptData(this).LoadResumeNumber(resumeId);
        }

        public void OnNumberCompleted(NumberBean numberBean)
        {
            ZPVIP.Utils.Utils.InvokeOnUIThread(() => NumberButton.Content = numberBean.MObject?.ToString() ?? numberBean.Message);
        }

        public void OnNumberError(int error, string errorMessage)
        {
            ZPVIP.Utils.Utils.InvokeOnUIThread(() => NumberButton.Content = errorMessage);
        }
    }
}
