/*
 * Component with no behaviour, used as a host for coroutines.
 */
using UnityEngine;

public class EmptyMonoBehaviour : MonoBehaviour
{
    
}
