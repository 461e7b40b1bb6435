/// <summary>
/// The in-app products: resource packs bought with diamonds or granted for a watched ad, and ad removal.
/// </summary>
public class ProductList {

    public enum ProductType {
        remove_ads,
        wood,
        food,
        electro,
        adWood,
        adFood,
        adElectro
    }
}
