namespace FenveFen
{
    /// <summary>
    /// The game's scenes; each member's name is the name of its scene.
    /// </summary>
    public enum Scenes
    {
        MainMenuScene,
        HomeScene,
        RoadScene,
        MainDepartmentScene,
        VegetablesAndFruitsScene,
        MeatAndCheeseDepartmentScene,
        SlicingScene,
        HomeBackScene,
        Push
    }
}
