/*
 * A BaseView that adds nothing beyond calling the base Awake.
 */
using UnityEngine;

public class ConnectingView : BaseView {

    public override void Awake()
    {
        base.Awake();
    }
}
