/*
 * Runs in Awake so the library's component factory is installed before other components set
 * themselves up. It uses reflection to gather this class's own public and non-public instance
 * methods, and calls every one that carries the FactorySetter attribute.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace Vuforia
{
    /// <summary>
    /// Component that uses the native Unity AddComponent method to instantiate the native Vuforia component classes.
    /// Running on Awake allows us to set the BehaviourComponentFactory.Instance before any other components start to set up
    /// </summary>
    public class ComponentFactoryStarterBehaviour : MonoBehaviour
    {
        void Awake()
        {
            List<MethodInfo> setterMethodInfos = GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).ToList();
            // DeclaredOnly keeps only methods written in this class, so setters inherited from a
            // base class are never called.
            setterMethodInfos.AddRange(GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // find all methods with the [FactorySetter] attribute and call them
            foreach (MethodInfo mInfo in setterMethodInfos)
            {
                foreach (System.Attribute attr in mInfo.GetCustomAttributes(true))
                {
                    if (attr is FactorySetter)
                    {
                        // Binding to Action works only for instance methods with no parameters
                        // that return void.
                        Action m = Delegate.CreateDelegate(typeof(Action), this, mInfo) as Action;
                        if (m != null)
                        {
                            m();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Found and called by Awake through its attribute, even though it is private.
        /// </summary>
        [FactorySetter]
        void SetBehaviourComponentFactory()
        {
            Debug.Log("Setting BehaviourComponentFactory");
            BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
        }

    }
}
