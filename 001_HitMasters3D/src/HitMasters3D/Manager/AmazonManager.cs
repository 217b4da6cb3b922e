/*
 * While enabled, this component subscribes handlers to UIManager's level-restart and next-level
 * events and detaches them on disable, so UIManager.Instance must already exist when this
 * component is enabled or disabled.
 */
using HitMasters3D.Model;
using System;
using UnityEngine;

namespace HitMasters3D.Manager
{
    public class AmazonManager: MonoBehaviour
    {
        private static DateTime levelStartTime;

        private void OnEnable()
        {
            UIManager.Instance.OnLevelRestart += OnLevelRestart;
            UIManager.Instance.OnLevelLoadNextLevel += OnLevelLoadNextLevel;
        }

        private void OnDisable()
        {
            UIManager.Instance.OnLevelRestart -= OnLevelRestart;
            UIManager.Instance.OnLevelLoadNextLevel -= OnLevelLoadNextLevel;
        }

        private void OnLevelBegin()
        {
        }

        private void OnLevelLateWin()
        {
        }

        private void OnLevelLose()
        {
        }

        private void OnLevelRestart()
        {
        }

        private void OnLevelLoadNextLevel()
        {
        }
    }
}
