/*
 * A view with no content, used as a blank screen.
 */
using UnityEngine;

public class EmptyView : View {
}
