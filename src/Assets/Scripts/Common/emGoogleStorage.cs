/*
 * Empty singleton whose Create only returns MonoSingleton's shared instance.
 */
using UnityEngine;

public class emGoogleStorage : MonoSingleton< emGoogleStorage > {
    public 	static 	emGoogleStorage Create() {
        return MonoSingleton<emGoogleStorage>.Instance;
    }
}
