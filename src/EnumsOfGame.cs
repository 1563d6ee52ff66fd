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
}
