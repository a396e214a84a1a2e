/*
 * Debug inspector for a character, driven by flags toggled in the inspector. updateProp calls the
 * Lua function GetObjectPropStr with the character's id and splits the result on semicolons into
 * prop. navmesh looks up the NavMeshAgent once and creates a red sphere that tracks the agent's
 * destination. It also lists agent state in agent and draws completed paths with a yellow
 * LineRenderer. resetDestination sends the last observed destination to the agent again, once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;
using LuaInterface;

namespace Lannotro.Q5.Base
{
    public class ObjectPropShow : MonoBehaviour
    {
        public bool updateProp;

        public List<string> prop = new List<string>();

        /// <summary>
        /// With RemoveEmptyEntries, "a;;b;" becomes ["a", "b"].
        /// </summary>
        readonly string[] sep = { ";" };

        LuaFunction _luaFunc;

        Character _char;

        public List<string> agent = new List<string>();
        const int agentLength = 5;

        public bool navmesh;
        NavMeshAgent _navMeshAgent;
        LineRenderer line;

        GameObject nvGo;

        public bool resetDestination;
        Vector3 des;

        void Update()
        {
            if (updateProp)
            {
                if (_luaFunc == null)
                {
                    // Cached once found. While it is still null, the lookup is retried every
                    // frame.
                    _luaFunc = LuaClient.GetMainState().GetFunction("GetObjectPropStr", true);
                }

                if (_char == null)
                {
                    _char = gameObject.GetComponent<Character>();
                }

                if (_luaFunc != null && _char != null)
                {
                    int id = _char.GetId();
                    string str = _luaFunc.Invoke<int, string>(id);
                    prop = new List<string>(str.Split(sep, StringSplitOptions.RemoveEmptyEntries));
                }
            }

            if (resetDestination && _navMeshAgent != null)
            {
                // Cleared before use, so the reset runs only once per toggle.
                resetDestination = false;
                _navMeshAgent.ResetPath();
                // This block runs before des is refreshed below, so it sends the destination read
                // on the previous frame.
                _navMeshAgent.SetDestination(des);
            }

            if (navmesh)
            {
                if (_navMeshAgent == null)
                {
                    _navMeshAgent = gameObject.GetComponent<NavMeshAgent>();

                    nvGo = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    nvGo.gameObject.GetComponent<MeshRenderer>().material.color = Color.red;
                    // The sphere is created with the first lookup and named after the character
                    // id. This requires a Character component on the same object.
                    nvGo.name = "Nav_" + gameObject.GetComponent<Character>().GetId().ToString();
                }

                if (_navMeshAgent != null && _navMeshAgent.isActiveAndEnabled)
                {
                    NavMeshPathStatus status = _navMeshAgent.pathStatus;
                    des = _navMeshAgent.destination;
                    nvGo.transform.position = des;

                    // Five empty slots are preallocated so they can be filled by index.
                    agent = new List<string>(new string[agentLength]);

                    agent[0] = "pathPending = " + _navMeshAgent.pathPending.ToString();
                    agent[1] = "pathStatus = " + status.ToString();
                    agent[2] = "hsPath = " + _navMeshAgent.hasPath.ToString();
                    agent[3] = "isPathStale = " + _navMeshAgent.isPathStale.ToString();
                    agent[4] = "remainingDistance = " + _navMeshAgent.remainingDistance.ToString();

                    if (status == NavMeshPathStatus.PathComplete)
                    {
                        NavMeshPath path = _navMeshAgent.path;
                        if (line == null)
                        {
                            line = gameObject.AddComponent<LineRenderer>();
                            line.material = new Material(Shader.Find("Sprites/Default")) { color = Color.yellow };
                            line.startWidth = 0.5f;
                            line.endWidth = 0.5f;
                            line.startColor = Color.yellow;
                            line.endColor = Color.yellow;
                        }

                        // positionCount is set before SetPosition so that every index from 0 to
                        // corners.Length - 1 is valid.
                        line.positionCount = path.corners.Length;

                        for (int i = 0; i < path.corners.Length; i++)
                        {
                            line.SetPosition(i, path.corners[i]);
                        }
                    }
                    else
                    {
                        if (line != null)
                        {
                            line.positionCount = 0;
                        }

                        // Any path that is not complete hides the line and clears the agent state
                        // list.
                        agent = new List<string>();
                    }
                }
            }
        }
    }
}
