/*
 * Empty generic base that gives managers shared BaseInstance<T> access.
 */
using UnityEngine;

public class BaseManager<T> : BaseInstance<T>
{
}
