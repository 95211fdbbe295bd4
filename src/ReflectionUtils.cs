/*
 * Declares a class with no members, holding no state or behaviour.
 */
using UnityEngine;

public class ReflectionUtils
{
  
}
