/*
 * Enumerations with explicit values starting at 1; ProductTypes pairs each kind with its category.
 */
namespace Garnono.Hamgamsaz.Enums
{
    public enum ProductTypes
    {
        Ware = 1,
        WareCategory = 2,
        Description = 3,
        DescriptionCategory = 4,
        Service = 5,
        ServiceCategory = 6,
    }

    public enum ServiceVirtualId
    {
        DeliveryPrice = 1,
        ServicePrice = 2
    }
}
