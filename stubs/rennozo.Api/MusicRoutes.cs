// Stand-in for the rennozo API server, which is not in this repository: artists, releases, labels, playlists and festivals routes.
namespace rennozo.Api;

public static class MusicRoutes
{
    public static void Map(WebApplication app)
    {
    }
}
