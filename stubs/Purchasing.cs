// Stand-in for the store package (UnityEngine.Purchasing): a billing stand-in, not a store.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
}
