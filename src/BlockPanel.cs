/*
 * Plays the panel's "block up" or "block down" animation on the frame after openBlock or
 * closeBlock is called, then clears that request.
 */
using UnityEngine;

[System.Serializable]
public class BlockPanel : MonoBehaviour
{
    static public bool open = false;
    static public bool close = false;
    
    public virtual void Start()
    {
        // The flags are static and outlive the object, so Start drops any request left over from
        // earlier.
        open = false;
        close = false;
    }
    
    public virtual void Update()
    {
        if (open)
        {
            animation.Play("block up");
            open = false;
        }
        
        if (close)
        {
            animation.Play("block down");
            close = false;
        }
    }
    
    static public void openBlock()
    {
        open = true;
    }
    
    static public void closeBlock()
    {
        close = true;
    }
}
