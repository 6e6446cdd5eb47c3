/*
 * Holds a selected flag toggled by Select and Unselect, and a slot number set by Init and read
 * through Index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwiperListBase : MonoBehaviour
{
    protected bool Selected;

    protected int Slot;

    public virtual void Unselect()
 {
        Selected = false;
    }

    public virtual void Select()
 {
        Selected = true;
    }

    public virtual void GoToPoint()
 {
        
    }

    public virtual void Init(int index)
 {
        Slot = index;
    }

    /// <summary>
    /// Zero until Init runs.
    /// </summary>
    public int Index
    {
        get
        {
            return Slot;
        }
    }
}
