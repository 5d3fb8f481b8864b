/*
 * A concrete GUIText_Base that adds nothing and can be attached directly.
 */
using UnityEngine;

public class GUIText_Text : GUIText_Base 
{

}
