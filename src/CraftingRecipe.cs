/// <summary>
/// A crafting recipe in the core values; no script reads its members.
/// </summary>
public class CraftingRecipe
{
}
