/*
 * Declares an empty behaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class CouponManager : MonoBehaviour {
}
