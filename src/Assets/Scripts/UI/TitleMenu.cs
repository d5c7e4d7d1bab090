/*
 * Declares a manager type with no members of its own; all of its behaviour comes from BaseManager.
 */
using UnityEngine;

public class TitleMenu : BaseManager<TitleMenu>
{
}
