/*
 * A StandaloneInputModule subclass that adds no behavior of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputModule : StandaloneInputModule {
}
