using UnityEngine;

// Marks the panel that blocks touches on a swiper while it moves.
public class SwiperTouchBlock : MonoBehaviour
{
}
