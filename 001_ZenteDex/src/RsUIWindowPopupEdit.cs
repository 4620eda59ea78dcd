/*
 * Profile edit popup for gender and birthday. SetDateData builds the year, month and day strings
 * once on awake. ShowProfileEditWindow reads the player's profile, sets the gender toggles, the
 * birthday widgets and the three scroll pickers, snapshots ShowBirthday and shows the window. The
 * show-birthday toggle writes straight to the shared profile and OnButton_Close restores it from
 * the snapshot. OnButton_Edit reads the centred picker values, validates them and sends gender,
 * birthday and the flag in one request.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUIWindowPopupEdit : RsUIWindow
{
    /// <summary>
    /// The year list spans currentYear - 150 up to currentYear inclusive, which is 151 entries,
    /// oldest first.
    /// </summary>
    private const int YEAR_DEPTH = 150;
    /// <summary>
    /// Used with month 1 and day 1 whenever the birthday is hidden, both for the initial picker
    /// focus and for the date OnButton_Edit sends.
    /// </summary>
    private const int DEFAULT_BEFORE_YEAR = 25;
    
    private List<string> m_TextList = new List<string>();
    List<string> YearText = new List<string>();
    List<string> MonthText = new List<string>();
    List<string> DayText = new List<string>();
    
    /// <summary>
    /// Each list is replaced on every SetCalendarScroll call by the items the layout returns.
    /// </summary>
    List<RsUILayoutItem> YearDrawItems = new List<RsUILayoutItem>();
    List<RsUILayoutItem> MonthDrawItems = new List<RsUILayoutItem>();
    List<RsUILayoutItem> DayDrawItems = new List<RsUILayoutItem>();

    private RsFriendInfo.eGender m_CurrentGender;
    public RsUILayoutScrollView YearLayout;
    public RsUILayoutScrollView MonthLayout;
    public RsUILayoutScrollView DayLayout;

    public UIWidget m_ShowBirthDayWidget;
    public UIWidget[] m_SelectBgWidget;

    public RsUIToggledObjects m_maleToggledObject;
    public RsUIToggledObjects m_femaleToggledObject;
    public RsUIToggledObjects m_genderToggledObject;

    /// <summary>
    /// Holds ShowBirthday as it was when the window opened; OnButton_Close restores it and
    /// OnShowAfter drives the cover widget from it.
    /// </summary>
    bool OrignShowBirthday;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        SetDateData();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        
        RsUtil.SetActive(m_ShowBirthDayWidget, !OrignShowBirthday);
    }

    public void SetDateData()
    {
        YearText.Clear();

        int currentYear = RsTimeSystem.UtcNow.Year;

        for (int i = currentYear - YEAR_DEPTH; i <= currentYear; i++)
        {
            YearText.Add(i.ToString());
        }

        MonthText.Clear();

        for (int i = 1; i <= 12; i++)
        {
            MonthText.Add(i.ToString());
        }

        DayText.Clear();

        // The day list is sized from January of the current UTC year, so it holds 1 to 31 whatever
        // month is picked; IsValidDate rejects days the chosen month lacks.
        int days = DateTime.DaysInMonth(RsTimeSystem.UtcNow.Year, 1);

        for (int i = 1; i <= days; i++)
        {
            DayText.Add(i.ToString());
        }
    }

    public void UpdateLayoutScroll()
    {
        // When the birthday is hidden, the pickers focus on the default date instead of the stored
        // one. The texts are plain ToString values (month "3", not "03"), which matches the list
        // entries they are compared against.
        string YearTextData = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday ? RsGlobalUserMgr.Get.MyData.Profile.Birthday.Year.ToString() : (RsTimeSystem.UtcNow.Year - DEFAULT_BEFORE_YEAR).ToString();
        string MonthTextData = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday ? RsGlobalUserMgr.Get.MyData.Profile.Birthday.Month.ToString() : "1";
        string DayTextData = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday ? RsGlobalUserMgr.Get.MyData.Profile.Birthday.Day.ToString() : "1";

        SetCalendarScroll(YearLayout, YearText, ref YearDrawItems, YearTextData);
        SetCalendarScroll(MonthLayout, MonthText, ref MonthDrawItems, MonthTextData);
        SetCalendarScroll(DayLayout, DayText, ref DayDrawItems, DayTextData);
    }

    private void SetCalendarScroll(RsUILayoutScrollView ScorllView, List<string> DateDatas, ref List<RsUILayoutItem> DrawItems, string ForcusValue)
    {
        if (ScorllView != null)
        {
            List<RsUILayoutItem.DrawData> DateDrawDatas = new List<RsUILayoutItem.DrawData>();

            // Two blank slots before and after the values let the first and last real entries
            // scroll into the centre.
            for (int i = 0; i < 2; ++i)
            {
                DateDrawDatas.Add(new RsUILayoutTextSlot.TextData(string.Empty));
            }

            for (int i = 0; i < DateDatas.Count; ++i)
            {
                DateDrawDatas.Add(new RsUILayoutTextSlot.TextData(DateDatas[i]));
            }

            for (int i = 0; i < 2; ++i)
            {
                DateDrawDatas.Add(new RsUILayoutTextSlot.TextData(string.Empty));
            }

            DrawItems = ScorllView.AutoSettingLayout(false, DateDrawDatas.Count, DateDrawDatas);

            // Focuses the first item whose text equals ForcusValue; if none matches, nothing is
            // focused.
            foreach (RsUILayoutItem item in DrawItems)
            {
                var textData = item.mDrawData as RsUILayoutTextSlot.TextData;
                if (textData != null && textData.Text == ForcusValue)
                {
                    ScorllView.FocusLayoutRect(item, eRsLayoutAlign.Center, 0f);
                    break;
                }
            }
        }
    }

    public void ShowProfileEditWindow()
    {
        RsFriendInfo.eGender Gender = (RsFriendInfo.eGender)RsGlobalUserMgr.Get.MyData.Profile.Gender;
        m_CurrentGender = Gender;

        SetGenderToggledObject();
        SetActiveBirthdayInfo();
        UpdateLayoutScroll();

        // Taken after the pickers are set up, so a later toggle can be reverted when the window
        // closes.
        OrignShowBirthday = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday;
        ShowWindow();
    }

    public void OnButton_ChangeShowBirthday()
    {
        // Changes the shared profile at once; only OnButton_Close restores it, and OnButton_Edit
        // sends the toggled value.
        RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday = !RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday;
        SetActiveBirthdayInfo();
    }

    private void SetActiveBirthdayInfo()
    {
        // The cover widget is on while the birthday is hidden, and the selection backgrounds are
        // on while it is shown.
        RsUtil.SetActive(m_ShowBirthDayWidget, !RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);

        if (m_SelectBgWidget != null)
        {
            foreach(UIWidget widget in m_SelectBgWidget)
            {
                RsUtil.SetActive(widget, RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);
            }
        }
    }
    
    public void OnButton_Edit()
    {
        int Year = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday ? GetCenterDateValue(YearLayout) : RsTimeSystem.UtcNow.Year - DEFAULT_BEFORE_YEAR;
        int Month = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday ? GetCenterDateValue(MonthLayout) : 1;
        int Day = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday ? GetCenterDateValue(DayLayout) : 1;

        // A picker that returns 0 (nothing centred or non-numeric text) fails here because 0 is
        // rejected for year, month and day.
        if (!IsValidDate(Year, Month, Day))
        {
            RsString.MsgBox(Ref_MessageBox.Profile_Birthday_Error);
            return;
        }

        DateTime Birthday = new DateTime(Year, Month, Day);
        bool ShowBirthday = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday;

        // The window stays open here, and the gender sent is the local selection, which may differ
        // from the stored profile.
        RsTask.Get.Request(RsRequest._Edit_Info((int)m_CurrentGender, Birthday, ShowBirthday));
    }

    bool IsValidDate(int year, int month, int day)
    {
        int[] daysInMonth = new int[] {31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31};

        // Only a lower bound is checked for the year; the pickers never offer a year past the
        // current one.
        if (year < 1 || month < 1 || month > 12)
        {
            return false;
        }

        // 윤년 체크
        int maxDays = daysInMonth[month - 1];
        if (month == 2)
        {
            // For example, year 1900 keeps 28 days because it is divisible by 100 but not 400,
            // while 1996 and 2000 get 29.
            if ((year % 4 == 0 && year % 100 != 0) || year % 400 == 0)
            {
                maxDays = 29;
            }
        }

        if (day <= 0 || day > maxDays)
        {
            return false;
        }

        return true;
    }

    public void OnButton_Close()
    {
        RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday = OrignShowBirthday;
        CloseWindow();
    }

    public int GetCenterDateValue(RsUILayoutScrollView Layout)
    {
        // The padding entries have empty text, so a centred padding slot fails the parse below.
        RsUILayoutDrawItem item = Layout.GetCenterLayoutItem();
        if (item != null)
        {
            var dateData = item.OwnerDrawData as RsUILayoutTextSlot.TextData;
            if (dateData != null)
            {
                int iValue = 0;
                if (int.TryParse(dateData.Text, out iValue) == true)
                {
                    return iValue;
                }
            }
        }

        return 0;
    }

    public void UpdateGenderTabByType(RsFriendInfo.eGender GenderType)
    {
        // Choosing the gender already selected returns early and leaves the toggles untouched.
        if (m_CurrentGender == GenderType)
            return;

        m_CurrentGender = GenderType;

        SetGenderToggledObject();
    }

    /// <summary>
    /// With all three assigned, exactly one is active for Male, FeMale or None; any other value
    /// turns all three off.
    /// </summary>
    void SetGenderToggledObject()
    {
        if (m_maleToggledObject != null)
            m_maleToggledObject.SetActive(m_CurrentGender == RsFriendInfo.eGender.Male);
       
        if (m_femaleToggledObject != null)
            m_femaleToggledObject.SetActive(m_CurrentGender == RsFriendInfo.eGender.FeMale);

        if (m_genderToggledObject != null)
            m_genderToggledObject.SetActive(m_CurrentGender == RsFriendInfo.eGender.None);
    }
}
