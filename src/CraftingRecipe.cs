/// <summary>
/// A crafting recipe in the core values; no script reads its members yet.
/// </summary>
public class CraftingRecipe
{
}
