/// <summary>
/// Enum members are numbered from 0, so reordering them changes their values.
/// </summary>
public static class EnumsOfGame
{

	public enum GameMode
	{
		Hard,
		Easy,
	};

	public enum Department
	{
		Main,
		FruitAndVegetable,
		CheeseAndMeat,
		Road,
	};

	public enum TypeProduct
	{
		Meat,
		Cheese,
		Vegetables,
		Fruits,
		Other
	};

	/// <summary>
	/// The scene left last, as SceneLoader stores it in BufferManager; each value is that of the
	/// FenveFen.Scenes member it stands for.
	/// </summary>
	public enum IndexLevel
	{
		HomeScene = 1,
		RoadScene = 2,
		MainDepartment = 3,
		FruitAndVegetableScene = 4,
		RoomOfMeat = 6,
	};
}
