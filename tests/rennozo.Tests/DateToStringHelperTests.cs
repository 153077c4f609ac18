/*
 * Checks the relative date wording built from a date and a caller-given current time, comparing
 * the results with the UIResources strings, formatted with a count where the wording has one.
 */
using rennozo.Models.Helpers;
using rennozo.Models.Resources;
using Xunit;

namespace rennozo.Tests;

// DateToStringHelper reads no clock: the "now" is the localDate the caller passes, so these dates are fixed.
public class DateToStringHelperTests
{
    /// <summary>
    /// Now is late in the evening, so 14 hours earlier (8:00) and 30 minutes later (22:30) both
    /// fall on the same calendar day, which the Today cases rely on.
    /// </summary>
    static readonly DateTime Now = new DateTime(2026, 3, 10, 22, 0, 0);

    [Fact]
    public void ConvertDate_NamesTodayTomorrowAndTheNextDays()
    {
        // Guards against a blank resource, which would let the equality checks pass for any blank
        // result.
        Assert.False(string.IsNullOrWhiteSpace(UIResources.DateStringToday));
        Assert.Equal(UIResources.DateStringToday, DateToStringHelper.ConvertDate(Now.AddHours(-14), Now));
        Assert.Equal(UIResources.DateStringToday, DateToStringHelper.ConvertDate(Now.AddMinutes(30), Now));
        Assert.Equal(UIResources.DateStringTomorrow, DateToStringHelper.ConvertDate(Now.AddDays(1), Now));
        Assert.Equal(string.Format(UIResources.DateStringInXDays, 3), DateToStringHelper.ConvertDate(Now.AddDays(3), Now));
    }

    [Fact]
    public void PastDate_NamesMinutesTodayYesterdayAndDaysAgo()
    {
        Assert.Equal(string.Format(UIResources.DateStringXMinsAgo, 5), DateToStringHelper.PastDate(Now.AddMinutes(-5), Now));
        Assert.Equal(UIResources.DateStringToday, DateToStringHelper.PastDate(Now.AddHours(-14), Now));
        Assert.Equal(UIResources.DateStringYesterday, DateToStringHelper.PastDate(Now.AddDays(-1), Now));
        Assert.Equal(string.Format(UIResources.DateStringXDaysAgo, 3), DateToStringHelper.PastDate(Now.AddDays(-3), Now));
    }

    [Fact]
    public void GetDays_GivesAPastTrialEndAsDaysAgo()
    {
        // Three days before Now.Date with true as the third argument gives the days-ago wording
        // for 3, in lower case.
        Assert.Equal(string.Format(UIResources.DateStringXDaysAgo, 3).ToLower(), DateToStringHelper.GetDays(Now.Date.AddDays(-3), Now.Date, true));
    }
}
