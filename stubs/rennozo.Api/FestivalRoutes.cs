// Stand-in for the rennozo API server, which is not in this repository: the festivals routes, the website's (open) and the user's.
using rennozo.Models.Festivals;

namespace rennozo.Api;

public static class FestivalRoutes
{
    public static void Map(WebApplication app)
    {
        app.MapGet("api/website/festivals/countries/", (Store store) => StandIn.Json(store.Catalogue.Countries));

        // Answers { "Festivals": [...] }, the upcoming festivals of the country.
        app.MapGet("api/website/festivals/country/{countryCode}", (string countryCode, Store store) =>
            store.Catalogue.Countries.Any(a => a.Code.Equals(countryCode, StringComparison.OrdinalIgnoreCase))
                ? StandIn.Json(new { Festivals = store.Catalogue.UpcomingFestivals().Where(w => w.Country.Equals(countryCode, StringComparison.OrdinalIgnoreCase)).Select(s => s.Festival).ToList() })
                : Results.NotFound());

        // The upcoming festivals where artists the user follows play, those with the most of them first.
        app.MapGet("api/festivals/chart/", (HttpContext context) =>
        {
            var music = context.Music();
            return StandIn.Json(music.Catalogue.UpcomingFestivals().Where(w => w.Lineup.Any(music.Follows)).OrderByDescending(o => o.Lineup.Count(music.Follows)).Select(s => new FullFestival
            {
                Festival = s.Festival,
                Headliners = s.Headliners.Select(a => music.Catalogue.Artist(a).ToFestivalArtist()).ToList(),
                StageArtists = s.Lineup.Where(music.Follows).Select(a => music.Catalogue.Artist(a).ToFestivalArtist()).ToList(),
                OtherArtists = s.Lineup.Where(w => !music.Follows(w)).Select(a => music.Catalogue.Artist(a).ToFestivalArtist()).ToList()
            }).ToList());
        });

        // The artists of a festival's line-up that the user does not follow.
        app.MapGet("api/festivals/festival/otherartists/{festivalId:int}", (int festivalId, HttpContext context) =>
        {
            var music = context.Music();
            var festival = music.Catalogue.Festivals.FirstOrDefault(f => f.FestivalId == festivalId);
            return festival == null ? Results.NotFound() : StandIn.Json(festival.Lineup.Where(w => !music.Follows(w)).Select(s => music.Catalogue.Artist(s).ToFestivalArtist()).ToList());
        });
    }
}
