/*
 * Tests two static helpers. DateGroupHelper groups new releases by calendar day and can extend a
 * list it built before. PagingHelper cuts one page from a sequence and fills in the paging
 * figures.
 */
using rennozo.Models.Collections;
using rennozo.Models.Entities;
using rennozo.Models.Helpers;
using rennozo.Models.Pagination;
using rennozo.Models.Releases;
using Xunit;

namespace rennozo.Tests;

public class HelperTests
{
    /// <summary>
    /// Builds a minimal album list item whose title is R plus its id, so groupings can be checked
    /// by id alone.
    /// </summary>
    static ReleaseListItem Item(int id, DateTime dateSent) => new ReleaseListItem { ReleaseId = id, DateSent = dateSent, Title = "R" + id, ReleaseType = "Album" };

    [Fact]
    public async Task GroupNewReleaseListItems_GroupsByDay_AndContinuesTheLastGroup()
    {
        // day2 is the evening before day1, so the items arrive newest first across the two days.
        var day1 = new DateTime(2026, 12, 1, 9, 0, 0);
        var day2 = new DateTime(2026, 11, 30, 18, 0, 0);
        // Items 1 and 2 share day1 (9:00 and 12:00) and form the first group; item 3 on day2
        // starts a second group.
        var groups = await DateGroupHelper.GroupNewReleaseListItemsAsync(new ObservableRangeCollection<ReleaseListItemDateGroup>(),
            new List<ReleaseListItem> { Item(1, day1), Item(2, day1.AddHours(3)), Item(3, day2) });

        Assert.Equal(2, groups.Count);
        Assert.Equal(new[] { 1, 2 }, groups[0].Releases.Select(s => s.ReleaseId));
        Assert.Equal(new[] { 3 }, groups[1].Releases.Select(s => s.ReleaseId));

        // The next page adds to the last group when it starts on the same day.
        groups = await DateGroupHelper.GroupNewReleaseListItemsAsync(groups, new List<ReleaseListItem> { Item(4, day2.AddHours(-1)), Item(5, day2.AddDays(-1)) });

        // Item 4 is an hour before item 3 on day2, so it joins the second group; item 5, a day
        // earlier, starts a third.
        Assert.Equal(3, groups.Count);
        Assert.Equal(new[] { 3, 4 }, groups[1].Releases.Select(s => s.ReleaseId));
        Assert.Equal(new[] { 5 }, groups[2].Releases.Select(s => s.ReleaseId));
    }

    [Fact]
    public async Task GroupNewReleases_WithNoExistingList_StartsANewList()
    {
        var day = new DateTime(2026, 12, 1, 9, 0, 0);

        // A null existing list is accepted: two notifications a day apart give two groups, and two
        // items on one day give one group.
        var notificationGroups = await DateGroupHelper.GroupNewReleasesAsync(null,
            new List<ReleaseNotification> { new ReleaseNotification { DateSent = day }, new ReleaseNotification { DateSent = day.AddDays(-1) } });
        var listItemGroups = await DateGroupHelper.GroupNewReleaseListItemsAsync(null, new List<ReleaseListItem> { Item(1, day), Item(2, day) });

        Assert.Equal(2, notificationGroups.Count);
        Assert.Equal(new[] { 1, 2 }, listItemGroups.Single().Releases.Select(s => s.ReleaseId));
    }

    [Fact]
    public async Task ApplyPaging_SkipsToThePage_AndCountsPages()
    {
        var records = Enumerable.Range(1, 10).ToList();

        // Page 2 of size 4 over 1 to 10 skips four and takes four, giving 5 to 8. The page count
        // is ceil(10 / 4) = 3, and page 3 holds only 9 and 10, so it has no next page.
        var page = await PagingHelper<int>.ApplyPagingAsync(new PagingRequest { Page = 2, PageSize = 4 }, records);

        Assert.Equal(new[] { 5, 6, 7, 8 }, page.Results);
        Assert.Equal(3, page.Paging.TotalNumberOfPages);
        Assert.Equal(10, page.Paging.TotalNumberOfRecords);
        Assert.True(page.Paging.PreviousPage);
        Assert.True(page.Paging.NextPage);
        Assert.False((await PagingHelper<int>.ApplyPagingAsync(new PagingRequest { Page = 3, PageSize = 4 }, records)).Paging.NextPage);
    }

    [Fact]
    public async Task ApplyPaging_WithNoRequest_GivesTheFirstPageOf24()
    {
        // With a null request the helper uses page 1 and a page size of 24, so 30 records fill the
        // first page and leave a next page.
        var page = await PagingHelper<int>.ApplyPagingAsync(null, Enumerable.Range(1, 30));

        Assert.Equal(24, page.Results.Count());
        Assert.Equal(1, page.Paging.Page);
        Assert.False(page.Paging.PreviousPage);
        Assert.True(page.Paging.NextPage);
    }
}
