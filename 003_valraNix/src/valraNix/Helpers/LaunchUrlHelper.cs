namespace valraNix.Helpers
{
    public static class LaunchUrlHelper
    {
        public static async Task HandleUrlAsync(string url)
        {
            var cleanUrl = url.Replace("rennozo://", "");

            var redirectOptions = new Dictionary<string, object>
            {
                { "RefreshData", true }
            };

            if (cleanUrl == "releases")
            {
                await Shell.Current.GoToAsync("//DashboardPage/ReleasesPage", redirectOptions);
            }
            else if (cleanUrl == "upcoming")
            {
                // Only the upcoming route also gets OrderBy=DateAdded.
                redirectOptions.Add("OrderBy", "DateAdded");
                await Shell.Current.GoToAsync("//DashboardPage/UpcomingReleasesPage", redirectOptions);
            }
            else
            {
                await Shell.Current.GoToAsync("//DashboardPage", redirectOptions);
            }
        }
    }
}
