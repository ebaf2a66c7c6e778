/*
 * Copies a sequence into a new ObservableCollection so UI bindings get change notifications.
 */
using System.Collections.ObjectModel;

namespace JalvoZo.Base.Helpers;

public static class EnumerableExtensions
{
    public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
    {
        return new ObservableCollection<T>(source);
    }
}
