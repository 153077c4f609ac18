/*
 * Extends ObservableCollection so that a batch of items can be added or swapped in with one change
 * notification instead of one per item. Both bulk methods write to the inner Items list, which
 * raises no events, and then call RaiseChanged once to announce Count, the indexer and the
 * collection change.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace rennozo.Models.Collections;

public class ObservableRangeCollection<T> : ObservableCollection<T>
{
    public ObservableRangeCollection()
    {
    }

    public ObservableRangeCollection(IEnumerable<T> collection)
        : base(collection)
    {
    }

    public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
    {
        // Materialising the input first means a lazy sequence is enumerated only once, and its
        // items can be passed in the event.
        var items = collection.ToList();
        if (notificationMode == NotifyCollectionChangedAction.Reset)
        {
            foreach (var item in items)
            {
                Items.Add(item);
            }
            RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return;
        }

        // This is read before adding, so appending 3 items to a 5-item list gives startIndex 5,
        // the index of the first new item.
        var startIndex = Count;
        foreach (var item in items)
        {
            Items.Add(item);
        }
        // An empty batch raises nothing in Add mode, while Reset mode raises an event even when
        // nothing was added. Any mode other than Reset takes this Add path.
        if (items.Count > 0)
        {
            RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, startIndex));
        }
    }

    public void ReplaceRange(IEnumerable<T> collection)
    {
        var items = collection.ToList();
        Items.Clear();
        foreach (var item in items)
        {
            Items.Add(item);
        }
        // Always raises Reset, even for an empty input, which just clears the list.
        RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    private void RaiseChanged(NotifyCollectionChangedEventArgs args)
    {
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        // "Item[]" is the property name that ObservableCollection bindings use for the indexer.
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(args);
    }
}
