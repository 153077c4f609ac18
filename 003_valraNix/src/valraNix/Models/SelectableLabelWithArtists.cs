/*
 * Wraps a label and its artists for binding, adding Selected and Disabled flags that raise change
 * notifications through the MVVM toolkit's generated properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using rennozo.Models.Labels;

namespace valraNix.Models
{
    [ObservableObject]
    public partial class SelectableLabelWithArtists : LabelWithArtists
    {
        [ObservableProperty]
        private bool _selected;
        [ObservableProperty]
        private bool _disabled;

        /// <summary>
        /// Only Name and Artists are taken from the given label.
        /// </summary>
        public SelectableLabelWithArtists(LabelWithArtists baseClass)
        {
            Name = baseClass.Name;
            Artists = baseClass.Artists;
        }
    }
}
