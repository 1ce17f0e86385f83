/*
 * Common contract for UI enter and exit effects, their removal state, container and end callback.
 */
using System;
using UnityEngine;

namespace JALNERO.UI.Animation
{
    public interface IAnimatable
    {
        void on();
        void off(bool destroy = true);
        bool isMarkedForDeath();
        bool startEffect();
        GameObject getContainer();
        void SetEndCallback(Action callback);
    }
}
