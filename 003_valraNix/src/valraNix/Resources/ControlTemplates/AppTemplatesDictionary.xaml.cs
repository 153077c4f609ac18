using CommunityToolkit.Maui.Converters;
using valraNix.Converters;
using Microsoft.Maui.Controls;

namespace valraNix.Resources.ControlTemplates;
public partial class AppTemplatesDictionary : ResourceDictionary
{
	public AppTemplatesDictionary()
	{
		IsEqualConverter isEqualConverter = new IsEqualConverter();
        TextCaseConverter lowerCaseConverter = new TextCaseConverter { Type = TextCaseType.Lower };
        DateToStringConverter dateToStringConverter = new DateToStringConverter();
        IsSingularConverter isSingularConverter = new IsSingularConverter();
        NumberOfTracksStringConverter numberOfTracksStringConverter = new NumberOfTracksStringConverter();
        IsTodayConverter isTodayConverter = new IsTodayConverter();

        Add("DateToStringConverter", dateToStringConverter);
        Add("IsSingularConverter", isSingularConverter);
        Add("IsTodayConverter", isTodayConverter);
        Add("NumberOfTracksStringConverter", numberOfTracksStringConverter);
        Add("IsEqualConverter", isEqualConverter);
        Add("LowerCaseConverter", lowerCaseConverter);

        Add("DataLoadFailedViewControlTemplate", new ControlTemplate(new DataLoadFailedViewTemplate { Root = this }.LoadDataTemplate));
        Add("ConnectivityMessageViewControlTemplate", new ControlTemplate(new ConnectivityMessageViewTemplate { Root = this }.LoadDataTemplate));
        Add("AppTabBarViewControlTemplate", new ControlTemplate(new AppTabBarViewTemplate { Root = this }.LoadDataTemplate));
        Add("DetailsHeaderViewControlTemplate", new ControlTemplate(new DetailsHeaderViewTemplate { Root = this }.LoadDataTemplate));
        Add("HeaderViewControlTemplate", new ControlTemplate(new HeaderViewTemplate { Root = this }.LoadDataTemplate));
        Add("AppButtonViewControlTemplate", new ControlTemplate(new AppButtonViewTemplate { Root = this }.LoadDataTemplate));
        Add("BlueAppButtonViewControlTemplate", new ControlTemplate(new BlueAppButtonViewTemplate { Root = this }.LoadDataTemplate));
        Add("RadioButtonControlTemplate", new ControlTemplate(new RadioButtonTemplate { Root = this }.LoadDataTemplate));
        Add("ReleaseListViewControlTemplate", new ControlTemplate(new ReleaseListViewTemplate { Root = this }.LoadDataTemplate));
        Add("ReleaseListItemViewControlTemplate", new ControlTemplate(new ReleaseListItemViewTemplate { Root = this }.LoadDataTemplate));
        Add("BasicReleaseListItemViewControlTemplate", new ControlTemplate(new BasicReleaseListItemViewTemplate { Root = this }.LoadDataTemplate));
        Add("ArtistReleaseListViewControlTemplate", new ControlTemplate(new ArtistReleaseListViewTemplate { Root = this }.LoadDataTemplate));
        Add("UpcomingReleaseListViewControlTemplate", new ControlTemplate(new UpcomingReleaseListViewTemplate { Root = this }.LoadDataTemplate));
        Add("BasicUserArtistListViewControlTemplate", new ControlTemplate(new BasicUserArtistListViewTemplate { Root = this }.LoadDataTemplate));
        Add("SelectableUserArtistListViewControlTemplate", new ControlTemplate(new SelectableUserArtistListViewTemplate { Root = this }.LoadDataTemplate));
        Add("UserArtistListViewControlTemplate", new ControlTemplate(new UserArtistListViewTemplate { Root = this }.LoadDataTemplate));
        Add("PlaylistStatusControlTemplate", new ControlTemplate(new PlaylistStatusTemplate { Root = this }.LoadDataTemplate));
        Add("PlaylistStatusNotExistsOnlyControlTemplate", new ControlTemplate(new PlaylistStatusNotExistsOnlyTemplate { Root = this }.LoadDataTemplate));
	}
}
