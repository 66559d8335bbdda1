/*
 * A BaseView with no members of its own.
 */
using UnityEngine;

public class RoomView : BaseView
{

}
