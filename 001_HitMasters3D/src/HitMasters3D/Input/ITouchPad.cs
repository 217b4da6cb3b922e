/*
 * Touch input contract: pointer down and up events plus a polled delta and active flag.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HitMasters3D.Input
{
	public interface ITouchPad
	{
		event Action<PointerEventData> PointerDown;
		event Action<PointerEventData> PointerUp;
		Vector2 PointerDelta { get; }
		bool PointerActive { get; }
	}
}
