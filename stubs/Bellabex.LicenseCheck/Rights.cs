// Stand-in for the rights types of the maker's licence client (see LicenseManager.cs).
namespace Bellabex.LicenseCheck.Rights
{
    public class GenericRights
    {
        public bool Success { get; set; }
        public int ErrorNumber { get; set; }
    }

    public class RightDetail
    {
        public int SceneLimit { get; set; }
        public int PoiPerScene { get; set; }
    }

    public class MediasceneRights : GenericRights
    {
        /// <summary>Refused rights carry the demo limits too, so callers always have limits to read.</summary>
        public RightDetail RightDetail { get; set; } = new RightDetail { SceneLimit = 2, PoiPerScene = 3 };

        /// <summary>The demo rights: 2 scenes of 3 points of interest each.</summary>
        public static MediasceneRights GetDefault()
        {
            return new MediasceneRights();
        }
    }
}
