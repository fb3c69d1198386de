/// <summary>
/// Component on a world map prefab ('Prefabs/Worldmap/Map-<id>'): its scroll views, handed to the
/// scene's drag regions.
/// </summary>
public class PUIWorldmap : PUIBase
{
    public UIScrollView[] uiScrollViews;
}
