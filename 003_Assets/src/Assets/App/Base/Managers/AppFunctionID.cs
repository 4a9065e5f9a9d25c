/*
 * Declares an empty class deriving from Singleton with itself as argument.
 */
using UnityEngine;


class FunctionID : Singleton<FunctionID> 
{
}
