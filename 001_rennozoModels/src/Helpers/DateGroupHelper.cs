/*
 * Appends a batch of release items onto a list of per-day groups, so the batch must already be
 * ordered by date for each day to form one group. If the first new item falls on the day of the
 * existing last group, it joins that group, and each later change of calendar day opens a new
 * group. The list passed in is modified and returned, and a null list is replaced by a new one.
 * Neither method awaits anything, so both finish synchronously.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using rennozo.Models.Collections;
using rennozo.Models.Entities;
using rennozo.Models.Releases;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Helpers;

public static class DateGroupHelper
{
    public static async Task<ObservableCollection<ReleaseNotificationDateGroup>> GroupNewReleasesAsync(ObservableCollection<ReleaseNotificationDateGroup> existingList, List<ReleaseNotification> newItemList)
    {
        // The default DateTime stands for no current day, so with an empty list the first item
        // opens a new group and the placeholder group is never added.
        var releaseDate = new DateTime();
        var dateGroup = new ReleaseNotificationDateGroup();
        dateGroup.ReleaseNotifications = new ObservableCollection<ReleaseNotification>();
        existingList ??= new ObservableCollection<ReleaseNotificationDateGroup>();
        if (existingList != null && existingList.Count > 0)
        {
            var lastDateGroup = existingList.LastOrDefault();
            if (lastDateGroup != null)
            {
                releaseDate = lastDateGroup.Date;
                dateGroup = lastDateGroup;
            }
        }
        newItemList.ForEach(releaseNotification =>
        {
            // Compares calendar days only, and DateSent must have a value or .Value throws.
            // Example: last group on day D and batch D, D, D+1 gives two items added to the D
            // group and one new group.
            if (releaseNotification.DateSent.Value.Date != releaseDate.Date)
            {
                releaseDate = releaseNotification.DateSent.Value;

                dateGroup = new ReleaseNotificationDateGroup()
                {
                    Date = releaseNotification.DateSent.Value,
                    ReleaseNotifications = new ObservableCollection<ReleaseNotification>()
                };

                existingList.Add(dateGroup);
            }

            dateGroup.ReleaseNotifications.Add(releaseNotification);
        });

        return existingList;
    }

    public static async Task<ObservableRangeCollection<ReleaseListItemDateGroup>> GroupNewReleaseListItemsAsync(ObservableRangeCollection<ReleaseListItemDateGroup> existingList, List<ReleaseListItem> newItemList)
    {
        var releaseDate = new DateTime();
        var dateGroup = new ReleaseListItemDateGroup();
        dateGroup.Releases = new ObservableRangeCollection<ReleaseListItem>();
        List<ReleaseListItem> releases = new List<ReleaseListItem>();
        existingList ??= new ObservableRangeCollection<ReleaseListItemDateGroup>();
        if (existingList != null && existingList.Count > 0)
        {
            var lastDateGroup = existingList.LastOrDefault();
            if (lastDateGroup != null)
            {
                releaseDate = lastDateGroup.DateSent;
                dateGroup = lastDateGroup;
            }
        }
        newItemList.ForEach(releaseListItem =>
        {
            if (releaseListItem.DateSent.Date != releaseDate.Date)
            {
                // Flushes the run buffered for the previous day with one AddRange before switching
                // groups, so each group raises a single add notification per batch.
                dateGroup.Releases.AddRange(releases, NotifyCollectionChangedAction.Add);
                releases.Clear();
                releaseDate = releaseListItem.DateSent;

                dateGroup = new ReleaseListItemDateGroup()
                {
                    DateSent = releaseListItem.DateSent,
                    Releases = new ObservableRangeCollection<ReleaseListItem>()
                };

                existingList.Add(dateGroup);
            }

            releases.Add(releaseListItem);
        });

        // The last run has no following day change to flush it, so it goes into the newest group
        // here.
        if (releases.Count > 0)
        {
            existingList.LastOrDefault().Releases.AddRange(releases, NotifyCollectionChangedAction.Add);
        }

        return existingList;
    }
}
