/*
 * Declares an empty property attribute that carries no data and only marks fields.
 */
using UnityEngine;
    
public class PromptSpriteAttribute : PropertyAttribute
{
    public PromptSpriteAttribute(){}
}
