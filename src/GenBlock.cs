/*
 * A Block subtype that adds no behavior of its own.
 */
using UnityEngine;

public class GenBlock : Block
{
    
}
