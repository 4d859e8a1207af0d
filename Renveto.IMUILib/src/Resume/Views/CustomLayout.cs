/*
 * Builds the WPF element trees for the sections of a resume view. Each static get...Layout method
 * walks a list of resume entries and returns a new, unattached WrapPanel. The panel holds
 * TextBlocks, Borders and nested panels, or Images for the photo gallery. Item texts get a custom
 * font through SetCustomFont, using the fontKey and fontPath pair passed into each layout. The
 * advantage, project and experience layouts also pass their fields through StrEscape first.
 * Optional sub-sections share one pattern: a heading is added collapsed and becomes visible only
 * when its list has entries, and because the class keeps no state, calls can come in any order.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Renveto.IMUILib.Resume.Resume;
using Renveto.ZPVIP.Picture.ZPImage;

namespace Renveto.IMUILib.Resume.Views
{
    /// <summary>
    /// All members are static and nothing is cached, so each call creates fresh controls and
    /// brushes.
    /// </summary>
    internal class CustomLayout
    {
        /// <summary>
        ///   自我评价布局
        /// </summary>
        /// <returns></returns>
        public static WrapPanel getAdvantagesLayout(List<string> str, string fontKey, string fontPath)
        {
            // Each string becomes one tag-like TextBlock with a filled background. The fixed 280
            // width makes the tags flow left to right and start a new row when the next one does
            // not fit. A null list throws at ToArray, and an empty list returns an empty panel
            // that only contributes its margin.
            WrapPanel f = new WrapPanel();
            f.Width = 280;
            var marginTopWrapPanel = new Thickness(0, 5, 0, 5);
            // The right margin of 6 separates neighbouring tags, and the 3 above and below spaces
            // the wrapped rows.
            var marginLeft = new Thickness(0, 3, 6, 3);
            // This is used as padding inside each tag, not as an outer margin.
            var marginCenter = new Thickness(3, 3, 3, 3);
            f.Margin = marginTopWrapPanel;

            for (int i = 0; i < str.ToArray().Length; i++)
            {
                TextBlock tb = new TextBlock();

                System.Windows.Media.Color tbFontColor = System.Windows.Media.Color.FromRgb(0x84, 0x9a, 0xaf);
                System.Windows.Media.Color tbBackgroundColor = System.Windows.Media.Color.FromRgb(0xe5, 0xe8, 0xeb);
                tb.Background = new SolidColorBrush(tbBackgroundColor);
                tb.Foreground = new SolidColorBrush(tbFontColor);
                tb.Margin = marginLeft;
                tb.Padding = marginCenter;
                // Wrapping lets a single entry longer than the 280 width break inside its tag
                // instead of running past the panel.
                tb.TextWrapping = TextWrapping.Wrap;
                tb.Text = StrEscape(str[i]);
                SetCustomFont(fontKey, fontPath, tb);

                f.Children.Add(tb);
            }

            return f;
        }

        /// <summary>
        ///   自我优势布局
        /// </summary>
        /// <returns></returns>
        public static WrapPanel getAdvantageLayout(List<Resume.Advantage2list> str, string fontKey, string fontPath)
        {
            // Uses the same 280-wide tag flow as getAdvantagesLayout, but each entry's content
            // sits inside a one-unit Border instead of on a filled background. The TextBlock keeps
            // the default NoWrap, so a long entry stays on one line inside its border.
            WrapPanel f = new WrapPanel();
            f.Width = 280;
            var marginTopWrapPanel = new Thickness(0, 10, 0, 0);
            var marginCenter = new Thickness(3, 3, 3, 3);
            f.Margin = marginTopWrapPanel;

            for (int i = 0; i < str.ToArray().Length; i++)
            {
                Border b = new Border();
                System.Windows.Media.Color bFontColor = System.Windows.Media.Color.FromRgb(0xe5, 0xe8, 0xeb);
                b.BorderBrush = new SolidColorBrush(bFontColor);
                b.Opacity = 1;
                // marginCenter serves as both the border's outer margin and the text's inner
                // padding, giving 3 units on every side of each.
                b.Margin = marginCenter;
                b.BorderThickness = new Thickness(1);

                TextBlock tb = new TextBlock();
                System.Windows.Media.Color tbFontColor = System.Windows.Media.Color.FromRgb(0x84, 0x9a, 0xaf);
                tb.Foreground = new SolidColorBrush(tbFontColor);
                tb.Padding = marginCenter;
                tb.Text = StrEscape(str[i].content);
                SetCustomFont(fontKey, fontPath, tb);
                b.Child = tb;

                f.Children.Add(b);
            }

            return f;
        }

        /// <summary>
        ///   项目经历布局
        /// </summary>
        /// <returns></returns>
        public static WrapPanel getProjectLayout(List<Resume.Project> projects, string fontKey, string fontPath)
        {
            // For each project, three children are added to f in order: a row with the name and
            // date range, then the introduction block, then the responsibilities block. f has no
            // width or orientation, so it keeps the default horizontal flow and wraps only when
            // its parent limits the width.
            WrapPanel f = new WrapPanel();
            var marginTopWrapPanel = new Thickness(0, 10, 0, 0);
            // The left margin of 30 keeps the date range apart from the project name in the same
            // row.
            var marginLeftTb = new Thickness(30, 0, 0, 0);
            var marginTopTb = new Thickness(0, 5, 0, 0);
            System.Windows.Media.Color tbTitleColor = System.Windows.Media.Color.FromRgb(0x33, 0x33, 0x33);
            System.Windows.Media.Color tbContentColor = System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99);

            for (int i = 0; i < projects.ToArray().Length; i++)
            {
                WrapPanel wp = new WrapPanel();
                wp.Margin = marginTopWrapPanel;
                wp.Orientation = Orientation.Horizontal;

                TextBlock tbProjectName = new TextBlock();
                tbProjectName.Text = StrEscape(projects[i].ProjectName);
                tbProjectName.FontSize = 12;
                SetCustomFont(fontKey, fontPath, tbProjectName);

                TextBlock tbTime = new TextBlock();
                tbTime.FontSize = 12;
                tbTime.Margin = marginLeftTb;
                // StrEscape returns an empty string for null, so StartDate "2019" with a null
                // EndDate shows "2019-".
                tbTime.Text = StrEscape(projects[i].StartDate) + "-" + StrEscape(projects[i].EndDate);
                SetCustomFont(fontKey, fontPath, tbTime);

                TextBlock tbIntroduce = new TextBlock();
                // The introduction block is created and added even when Introduction is null or
                // empty. In that case it stays an empty TextBlock with the default size and no
                // margin: it takes a slot in the panel but shows no text.
                if (projects[i].Introduction != null && projects[i].Introduction != "")
                {
                    tbIntroduce.FontSize = 12;
                    tbIntroduce.Margin = marginTopTb;
                    tbIntroduce.TextWrapping = TextWrapping.Wrap;
                    tbIntroduce.Text = "项目简介：" + StrEscape(projects[i].Introduction);
                    SetCustomFont(fontKey, fontPath, tbIntroduce);
                }

                // Works like the introduction: always added, but only filled and sized when Others
                // has text.
                TextBlock tbOther = new TextBlock();
                if (projects[i].Others != null && projects[i].Others != "")
                {
                    tbOther.FontSize = 12;
                    tbOther.Margin = marginTopTb;
                    tbOther.TextWrapping = TextWrapping.Wrap;
                    tbOther.Text = "职责业绩：" + StrEscape(projects[i].Others);
                    SetCustomFont(fontKey, fontPath, tbOther);
                }

                // Colors are set here for all four blocks, including the ones left empty above.
                tbProjectName.Foreground = new SolidColorBrush(tbTitleColor);
                tbTime.Foreground = new SolidColorBrush(tbContentColor);
                tbIntroduce.Foreground = new SolidColorBrush(tbContentColor);
                tbOther.Foreground = new SolidColorBrush(tbContentColor);

                wp.Children.Add(tbProjectName);
                wp.Children.Add(tbTime);
                f.Children.Add(wp);
                f.Children.Add(tbIntroduce);
                f.Children.Add(tbOther);
            }

            return f;
        }

        /// <summary>
        ///   工作经历布局
        /// </summary>
        /// <returns></returns>
        public static WrapPanel getExperienceLayout(List<Resume.Experience> Experiences, string fontKey, string fontPath)
        {
            // Builds a vertical stack with one inner vertical panel per experience. Each panel
            // holds the date range, then company and position, then salary, then description.
            WrapPanel f = new WrapPanel();
            f.Orientation = Orientation.Vertical;
            var marginTopWrapPanel = new Thickness(0, 10, 0, 0);
            var marginTopTb = new Thickness(0, 5, 0, 0);

            for (int i = 0; i < Experiences.ToArray().Length; i++)
            {
                WrapPanel wp = new WrapPanel();
                wp.Orientation = Orientation.Vertical;
                wp.Margin = marginTopWrapPanel;

                System.Windows.Media.Color tbTitleColor = System.Windows.Media.Color.FromRgb(0x33, 0x33, 0x33);
                System.Windows.Media.Color tbContentColor = System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99);

                TextBlock tbTime = new TextBlock();
                tbTime.Text = StrEscape(Experiences[i].StartDate) + "-" + StrEscape(Experiences[i].EndDate);
                tbTime.FontSize = 12;
                tbTime.TextWrapping = TextWrapping.Wrap;
                tbTime.Foreground = new SolidColorBrush(tbContentColor);
                SetCustomFont(fontKey, fontPath, tbTime);

                TextBlock tbCompany = new TextBlock();
                // For example, CompanyName "A" with a null PositionName shows "A . ", because
                // StrEscape turns null into an empty string.
                tbCompany.Text = StrEscape(Experiences[i].CompanyName) + " . " + StrEscape(Experiences[i].PositionName);
                tbCompany.FontSize = 12;
                tbCompany.TextWrapping = TextWrapping.Wrap;
                tbCompany.Foreground = new SolidColorBrush(tbTitleColor);
                tbCompany.Margin = marginTopTb;
                SetCustomFont(fontKey, fontPath, tbCompany);

                TextBlock tbPositionName = new TextBlock();
                // Salary is joined without StrEscape, so backslash sequences in it stay literal.
                // If it is null, only the label shows, since string concatenation treats a null
                // operand as empty.
                tbPositionName.Text = "薪资：" + Experiences[i].Salary;
                tbPositionName.FontSize = 12;
                tbPositionName.TextWrapping = TextWrapping.Wrap;
                tbPositionName.Foreground = new SolidColorBrush(tbTitleColor);
                tbPositionName.Margin = marginTopTb;
                SetCustomFont(fontKey, fontPath, tbPositionName);

                TextBlock tbDescription = new TextBlock();
                // Starts collapsed so an experience without a description takes no vertical space,
                // though the block is still added to the panel.
                tbDescription.Visibility = Visibility.Collapsed;
                if (Experiences[i].Description != null && !Experiences[i].Description.Equals(""))
                {
                    tbDescription.Visibility = Visibility.Visible;
                    tbDescription.Text = StrEscape(Experiences[i].Description);
                }

                tbDescription.FontSize = 12;
                tbDescription.TextWrapping = TextWrapping.Wrap;
                tbDescription.Foreground = new SolidColorBrush(tbContentColor);
                tbDescription.Margin = marginTopTb;
                SetCustomFont(fontKey, fontPath, tbDescription);

                wp.Children.Add(tbTime);
                wp.Children.Add(tbCompany);
                wp.Children.Add(tbPositionName);
                wp.Children.Add(tbDescription);
                f.Children.Add(wp);
            }

            return f;
        }

        /// <summary>
        ///   教育经历布局
        /// </summary>
        /// <returns></returns>
        public static WrapPanel getEducationLayout(List<Resume.Education> educations, string fontKey, string fontPath)
        {
            // Builds one vertical panel per education entry, with the graduation date above the
            // school and major. Unlike the experience layout, these fields skip StrEscape, so
            // backslash sequences show literally and null parts become empty.
            WrapPanel f = new WrapPanel();
            f.Orientation = Orientation.Vertical;
            var marginTopWrapPanel = new Thickness(0, 10, 0, 0);
            var marginTopTb = new Thickness(0, 5, 0, 0);

            for (int i = 0; i < educations.ToArray().Length; i++)
            {
                System.Windows.Media.Color tbTitleColor = System.Windows.Media.Color.FromRgb(0x33, 0x33, 0x33);
                System.Windows.Media.Color tbContentColor = System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99);

                WrapPanel wp = new WrapPanel();
                wp.Margin = marginTopWrapPanel;
                wp.Orientation = Orientation.Vertical;

                TextBlock tbTime = new TextBlock();
                tbTime.FontSize = 12;
                tbTime.Text = "毕业时间：" + educations[i].EndDate;
                tbTime.Foreground = new SolidColorBrush(tbContentColor);
                SetCustomFont(fontKey, fontPath, tbTime);

                TextBlock tbSchool = new TextBlock();
                tbSchool.FontSize = 12;
                tbSchool.Margin = marginTopTb;
                tbSchool.TextWrapping = TextWrapping.Wrap;
                // School "X" with a null Professional gives "X  ·  ".
                tbSchool.Text = educations[i].School + "  ·  " + educations[i].Professional;
                tbSchool.Foreground = new SolidColorBrush(tbTitleColor);
                SetCustomFont(fontKey, fontPath, tbSchool);

                wp.Children.Add(tbTime);
                wp.Children.Add(tbSchool);
                f.Children.Add(wp);
            }

            return f;
        }

        /// <summary>
        ///   获奖情况与在校职务布局
        /// </summary>
        /// <returns></returns>
        public static WrapPanel getSchoolLayout(List<Resume.Scholarship> scholarships, List<Resume.Award> awards, List<Resume.PerformanceBean> performances, string fontKey, string fontPath)
        {
            // Builds three optional sub-sections in a fixed order: scholarships, awards, then
            // school posts. Each is a heading added collapsed, followed by its items. A null or
            // empty list leaves its heading collapsed and adds no items, so with all three lists
            // empty the panel holds three collapsed headings and shows only its top margin.
            WrapPanel f = new WrapPanel();
            f.Orientation = Orientation.Vertical;
            var marginTopWrapPanel = new Thickness(0, 10, 0, 0);
            var marginTopTb = new Thickness(0, 5, 0, 0);
            var marginLeftTopTb = new Thickness(20, 5, 0, 0);
            // This 10-unit top margin goes on the second and third headings to separate the
            // sub-sections. The first heading has none, because the panel's own top margin of 10
            // already spaces it.
            var marginTopOption = new Thickness(0, 10, 0, 0);
            var titleColor = System.Windows.Media.Color.FromRgb(0x33, 0x33, 0x33);
            var optionColor = System.Windows.Media.Color.FromRgb(0x66, 0x66, 0x66);
            var contentColor = System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99);

            f.Margin = marginTopWrapPanel;
            // Headings get no SetCustomFont call, so they keep the inherited font while item texts
            // use the custom one.
            TextBlock tbScholarship = new TextBlock();
            tbScholarship.FontSize = 12;
            tbScholarship.Text = "获奖学金：";
            tbScholarship.TextWrapping = TextWrapping.Wrap;
            tbScholarship.Foreground = new SolidColorBrush(optionColor);
            tbScholarship.Visibility = Visibility.Collapsed;
            f.Children.Add(tbScholarship);

            if (scholarships != null && scholarships.ToArray().Length != 0)
            {
                tbScholarship.Visibility = Visibility.Visible;

                for (int i = 0; i < scholarships.ToArray().Length; i++)
                {
                    TextBlock tb = new TextBlock();
                    tb.FontSize = 12;
                    // Grade, Level and Times are joined with no separator, so any spacing must
                    // already be part of the values.
                    tb.Text = scholarships[i].Grade + scholarships[i].Level + scholarships[i].Times;
                    tb.TextWrapping = TextWrapping.Wrap;
                    tb.Foreground = new SolidColorBrush(optionColor);
                    tb.Margin = marginTopTb;
                    SetCustomFont(fontKey, fontPath, tb);
                    f.Children.Add(tb);
                }
            }

            TextBlock tbAwards = new TextBlock();
            tbAwards.FontSize = 12;
            tbAwards.Text = "活动奖项：";
            tbAwards.Margin = marginTopOption;
            tbAwards.TextWrapping = TextWrapping.Wrap;
            tbAwards.Foreground = new SolidColorBrush(optionColor);
            tbAwards.Visibility = Visibility.Collapsed;
            f.Children.Add(tbAwards);

            if (awards != null && awards.ToArray().Length != 0)
            {
                tbAwards.Visibility = Visibility.Visible;

                for (int i = 0; i < awards.ToArray().Length; i++)
                {
                    // Each award is a vertical panel. Its first row puts the name and date side by
                    // side, with the date indented 20, and its second row holds the wrapping
                    // description.
                    WrapPanel wpa = new WrapPanel();
                    wpa.Orientation = Orientation.Vertical;

                    WrapPanel wpa2 = new WrapPanel();
                    wpa2.Orientation = Orientation.Horizontal;

                    TextBlock tbAward = new TextBlock();
                    tbAward.Text = awards[i].Name;
                    tbAward.FontSize = 12;
                    tbAward.Margin = marginTopTb;
                    tbAward.Foreground = new SolidColorBrush(titleColor);
                    wpa2.Children.Add(tbAward);
                    SetCustomFont(fontKey, fontPath, tbAward);

                    TextBlock tbTime = new TextBlock();
                    tbTime.Text = awards[i].Date;
                    tbTime.FontSize = 12;
                    tbTime.Margin = marginLeftTopTb;
                    tbTime.Foreground = new SolidColorBrush(contentColor);
                    wpa2.Children.Add(tbTime);
                    SetCustomFont(fontKey, fontPath, tbTime);

                    TextBlock tbDescription = new TextBlock();
                    tbDescription.FontSize = 12;
                    tbDescription.Margin = marginTopTb;
                    tbDescription.Foreground = new SolidColorBrush(contentColor);
                    tbDescription.TextWrapping = TextWrapping.Wrap;
                    tbDescription.Text = awards[i].Description;
                    SetCustomFont(fontKey, fontPath, tbDescription);

                    wpa.Children.Add(wpa2);
                    wpa.Children.Add(tbDescription);
                    f.Children.Add(wpa);
                }
            }

            TextBlock tbPerformance = new TextBlock();
            tbPerformance.FontSize = 12;
            tbPerformance.Text = "校内职务：";
            tbPerformance.Margin = marginTopOption;
            tbPerformance.TextWrapping = TextWrapping.Wrap;
            tbPerformance.Foreground = new SolidColorBrush(optionColor);
            tbPerformance.Visibility = Visibility.Collapsed;
            f.Children.Add(tbPerformance);

            if (performances != null && performances.ToArray().Length != 0)
            {
                tbPerformance.Visibility = Visibility.Visible;

                for (int i = 0; i < performances.ToArray().Length; i++)
                {
                    // Each school post is its own vertical panel with the title above the
                    // description; only the description wraps.
                    WrapPanel wp = new WrapPanel();
                    wp.Orientation = Orientation.Vertical;
                    TextBlock tbOrganization = new TextBlock();
                    tbOrganization.Text = performances[i].Performance;
                    tbOrganization.FontSize = 12;
                    tbOrganization.Margin = marginTopTb;
                    tbOrganization.Foreground = new SolidColorBrush(titleColor);
                    SetCustomFont(fontKey, fontPath, tbOrganization);
                    TextBlock tbDescription = new TextBlock();
                    tbDescription.FontSize = 12;
                    tbDescription.Margin = marginTopTb;
                    tbDescription.Foreground = new SolidColorBrush(contentColor);
                    tbDescription.Text = performances[i].Description;
                    tbDescription.TextWrapping = TextWrapping.Wrap;
                    SetCustomFont(fontKey, fontPath, tbDescription);
                    wp.Children.Add(tbOrganization);
                    wp.Children.Add(tbDescription);
                    f.Children.Add(wp);
                }
            }

            return f;
        }

        /// <summary>
        ///   获得证书与专业技能布局
        /// </summary>
        /// <returns></returns>
        public static WrapPanel getCertificateSkillsLayout(List<Resume.Certificate> certificates, List<Resume.Skill> skills, List<Resume.Language> languages, string fontKey, string fontPath)
        {
            // Follows the same heading-then-items pattern as getSchoolLayout for certificates,
            // skills and languages. These lists are read with ToArray without a null check, so all
            // three must be non-null. An empty list just leaves its heading collapsed.
            WrapPanel f = new WrapPanel();
            f.Orientation = Orientation.Vertical;
            // This top margin of 5 goes on each certificate row and each skill and language line,
            // while marginTb's 10 spaces the headings.
            var marginTopWrapPanel = new Thickness(0, 5, 0, 0);
            var marginLeftTopTb = new Thickness(20, 0, 0, 0);
            var marginTb = new Thickness(0, 10, 0, 0);

            System.Windows.Media.Color optionColor = System.Windows.Media.Color.FromRgb(0x66, 0x66, 0x66);
            System.Windows.Media.Color tbContentColor = System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99);

            TextBlock tbCertificate = new TextBlock();
            tbCertificate.FontSize = 12;
            tbCertificate.Text = "获得证书：";
            tbCertificate.Margin = marginTb;
            tbCertificate.TextWrapping = TextWrapping.Wrap;
            tbCertificate.Foreground = new SolidColorBrush(optionColor);
            tbCertificate.Visibility = Visibility.Collapsed;
            f.Children.Add(tbCertificate);

            if (certificates.ToArray().Length != 0)
            {
                tbCertificate.Visibility = Visibility.Visible;

                for (int i = 0; i < certificates.ToArray().Length; i++)
                {
                    // The certificate name and date share a horizontal row, with the date indented
                    // 20.
                    WrapPanel wp = new WrapPanel();
                    wp.Margin = marginTopWrapPanel;
                    wp.Orientation = Orientation.Horizontal;

                    TextBlock tbTitle = new TextBlock();
                    tbTitle.FontSize = 12;
                    tbTitle.Text = certificates[i].Name;
                    tbTitle.TextWrapping = TextWrapping.Wrap;
                    tbTitle.Foreground = new SolidColorBrush(optionColor);
                    SetCustomFont(fontKey, fontPath, tbTitle);
                    wp.Children.Add(tbTitle);

                    TextBlock tbTime = new TextBlock();
                    tbTime.FontSize = 12;
                    tbTime.Text = certificates[i].Date;
                    tbTime.Margin = marginLeftTopTb;
                    tbTime.TextWrapping = TextWrapping.Wrap;
                    tbTime.Foreground = new SolidColorBrush(tbContentColor);
                    SetCustomFont(fontKey, fontPath, tbTime);
                    wp.Children.Add(tbTime);
                    f.Children.Add(wp);
                }
            }

            TextBlock tbSkills = new TextBlock();
            tbSkills.FontSize = 12;
            tbSkills.Text = "专业技能：";
            tbSkills.Margin = marginTb;
            tbSkills.TextWrapping = TextWrapping.Wrap;
            tbSkills.Foreground = new SolidColorBrush(optionColor);
            tbSkills.Visibility = Visibility.Collapsed;
            f.Children.Add(tbSkills);

            if (skills.ToArray().Length != 0)
            {
                tbSkills.Visibility = Visibility.Visible;

                for (int i = 0; i < skills.ToArray().Length; i++)
                {
                    TextBlock tbSkill = new TextBlock();
                    // Name "C#", LevelName "Skilled" and Years "3" give "C#  ·  Skilled   (使用3)".
                    // Years is inserted as it is, so any unit must be part of the value.
                    tbSkill.Text = skills[i].Name + "  ·  " + skills[i].LevelName + "   (使用" + skills[i].Years + ")";
                    tbSkill.FontSize = 12;
                    tbSkill.Margin = marginTopWrapPanel;
                    tbSkill.Foreground = new SolidColorBrush(optionColor);
                    SetCustomFont(fontKey, fontPath, tbSkill);
                    f.Children.Add(tbSkill);
                }
            }

            TextBlock tbLanguage = new TextBlock();
            tbLanguage.FontSize = 12;
            tbLanguage.Text = "语言能力：";
            tbLanguage.Margin = marginTb;
            tbLanguage.TextWrapping = TextWrapping.Wrap;
            tbLanguage.Foreground = new SolidColorBrush(optionColor);

            tbLanguage.Visibility = Visibility.Collapsed;

            f.Children.Add(tbLanguage);

            if (languages.ToArray().Length != 0)
            {
                tbLanguage.Visibility = Visibility.Visible;

                for (int i = 0; i < languages.ToArray().Length; i++)
                {
                    TextBlock tbLanguageName = new TextBlock();

                    // Produces "Type  .  Read  (Level)". A null part contributes nothing and
                    // leaves its separators in place.
                    tbLanguageName.Text = languages[i].Type + "  .  " + languages[i].Read + "  (" + languages[i].Level + ")";
                    tbLanguageName.FontSize = 12;
                    tbLanguageName.Margin = marginTopWrapPanel;
                    tbLanguageName.Foreground = new SolidColorBrush(optionColor);

                    SetCustomFont(fontKey, fontPath, tbLanguageName);
                    f.Children.Add(tbLanguageName);
                }
            }

            return f;
        }

        /// <summary>
        ///   设置专属字体
        /// </summary>
        /// <param name="fontKey"></param>
        /// <param name="fontPath"></param>
        /// <param name="tb"></param>
        public static void SetCustomFont(string fontKey, string fontPath, TextBlock tb)
        {
            // If any argument is null, nothing changes and the control keeps its inherited font.
            // Otherwise fontPath is the base URI, and "./<fontKey>.ttf" plus a family name after #
            // is resolved against it; fontKey "k" loads k.ttf. new Uri needs an absolute path or
            // it throws UriFormatException. The path should end with a slash, otherwise ./
            // resolves beside its last folder instead of inside it.
            if (fontPath != null && fontKey != null && tb != null)
            {
                string fontFile = fontKey + ".ttf";
                tb.FontFamily = new System.Windows.Media.FontFamily(new System.Uri(fontPath), @"./" + fontFile + "#Microsoft YaHei");
            }
        }

        /// <summary>
        /// Applies the same rules as the TextBlock overload, but to a Button's font.
        /// </summary>
        public static void SetCustomFont(string fontKey, string fontPath, Button btn)
        {
            if (fontPath != null && fontKey != null && btn != null)
            {
                string fontFile = fontKey + ".ttf";
                btn.FontFamily = new System.Windows.Media.FontFamily(new System.Uri(fontPath), @"./" + fontFile + "#Microsoft YaHei");
            }
        }

        /// <summary>
        /// Turns backslash escape sequences written in the text into real characters, and turns
        /// null into an empty string. Regex.Escape doubles each backslash and escapes
        /// metacharacters. Replacing each doubled backslash with one restores the original
        /// backslashes, and Regex.Unescape then decodes every escape. For example, the four
        /// characters a, backslash, n, b become a, newline, b, while "1.5" escapes to "1\.5" and
        /// comes back unchanged. If Unescape rejects the result, as with text ending in one
        /// backslash, the ArgumentException is caught and the original text is returned.
        /// </summary>
        public static string StrEscape(string text)
        {
            if (text != null)
            {
                try
                {
                    return Regex.Unescape(Regex.Escape(text).Replace("\\\\", "\\"));
                }
                catch (System.ArgumentException)
                {
                    return text;
                }
            }
            return "";
        }

        /// <summary>
        /// 获取作品集布局    
        /// </summary>
        /// <returns></returns>
        public static WrapPanel getPhotoLayout(List<string> str)
        {
            // Each source string becomes a 125 by 90 Image with Stretch.Fill, which ignores the
            // aspect ratio, and is handed to ZpImageLoad with a null third argument. The panel is
            // 270 wide and each image has a left margin of 5, so two images take 260 and fit on
            // one row. A third would need 390, so the images wrap two per row.
            Thickness marginTopTb = new Thickness(5, 5, 0, 0);
            WrapPanel wp = new WrapPanel();
            wp.Width = 270;
            wp.Orientation = Orientation.Horizontal;
            for (int i = 0; i < str.ToArray().Length; i++)
            {
                Image img = new Image();
                img.Width = 125;
                img.Height = 90;
                img.Margin = marginTopTb;
                img.Stretch = System.Windows.Media.Stretch.Fill;
                ZpImageLoad.Instance().LoadImageFromSource(str[i], img, (BitmapImage)null);
                wp.Children.Add(img);
            }
            return wp;
        }
    }
}
