/*
 * Empty component in Elite.Data with no fields or methods.
 */
using UnityEngine;

namespace Elite.Data
{
    public class ShopHandler : MonoBehaviour
    {
    }
}
