/*
 * A wall building whose model holds child segments named with "link". It can switch a named
 * segment on or off and rotate the inner mesh that shares the model's name. It can also gather the
 * footprint corners of every active segment and give each segment a carving NavMesh obstacle. It
 * also stores a shadow flag and two link indices, which other code sets and reads back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
namespace Lannotro.Q5.Base
{
	public class WallBuilding : Building
	{
		/// <summary>
		/// True until SetLinkShadowState changes it.
		/// </summary>
		private bool _linkShadowState = true;

		public int _linkBottomShadowIndex;

		public int _linkBottomIndex;

		public override bool IsWallBuilding()
		{
			return true;
		}

		public void SetLinkShadowState(bool state)
		{
			this._linkShadowState = state;
		}

		public bool GetLinkShadowState()
		{
			return this._linkShadowState;
		}

		public override void SetLinkActive(string linkName, bool state)
		{
			GameObject model = base.GetModel();
			if (model != null)
			{
				// Transform.Find looks among direct children or follows a path, so a link that is
				// not found is only logged.
				Transform transform = model.transform.Find(linkName);
				if (transform == null)
				{
					Debugger.LogWarning("{0}没找到", new object[]
					{
						linkName
					});
				}
				else
				{
					transform.gameObject.SetActive(state);
				}
			}
			else
			{
				Debugger.LogWarning("Model 被删除了", new object[0]);
			}
		}

		public override void Rotateto(Quaternion rot)
		{
			GameObject model = base.GetModel();
			if (model != null)
			{
				// Unity names instances after their prefab with "(Clone)" appended. Removing it
				// gives the name of the inner child to rotate, and the model root itself is not
				// turned.
				string name = model.transform.name.Replace("(Clone)", string.Empty);
				Transform transform = model.transform.Find(name);
				if (transform == null)
				{
					Debugger.LogWarning("{0}没找到", new object[]
					{
						name
					});
				}
				else
				{
					transform.rotation = rot;
				}
			}
		}

		/// <summary>
		/// Corners of a footprint centred on pos, with bottom height along x and bottom width along
		/// z, in the order (-x,+z), (+x,+z), (+x,-z), (-x,-z). For height 2 and width 4 at the
		/// origin this gives (-1,0,2), (1,0,2), (1,0,-2), (-1,0,-2).
		/// </summary>
		public virtual Vector3[] GetRotateBottomsEdgePos(Vector3 pos)
		{
			Vector3[] array = new Vector3[4];
			array[0] = new Vector3(pos.x - this.GetBottomHeight() / 2f, pos.y, pos.z + this.GetBottomWidth() / 2f);
			array[1] = new Vector3(pos.x + this.GetBottomHeight() / 2f, pos.y, pos.z + this.GetBottomWidth() / 2f);
			array[2] = new Vector3(pos.x + this.GetBottomHeight() / 2f, pos.y, pos.z - this.GetBottomWidth() / 2f);
			array[3] = new Vector3(pos.x - this.GetBottomHeight() / 2f, pos.y, pos.z - this.GetBottomWidth() / 2f);
			return array;
		}

		/// <summary>
		/// Joins the corners of every active link in child order. Names containing "two" use the
		/// rotated footprint above, and the others use the base footprint. The result is empty when
		/// no link is active or the model is gone.
		/// </summary>
		public virtual Vector3[] GetLinkEdgePos()
		{
			Transform[] array = this.VisibleLink();
			if (array.Length == 0)
			{
				return new Vector3[0];
			}
			List<Vector3> list = new List<Vector3>();
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].name.IndexOf("two") != -1)
				{
					Vector3[] rotateBottomsEdgePos = this.GetRotateBottomsEdgePos(array[i].position);
					for (int j = 0; j < rotateBottomsEdgePos.Length; j++)
					{
						list.Add(rotateBottomsEdgePos[j]);
					}
				}
				else
				{
					Vector3[] bottomsEdgePos = this.GetBottomsEdgePos(array[i].position);
					for (int k = 0; k < bottomsEdgePos.Length; k++)
					{
						list.Add(bottomsEdgePos[k]);
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Only direct children of the model count, and only those active themselves (activeSelf)
		/// whose names contain "link", matched case-sensitively.
		/// </summary>
		private Transform[] VisibleLink()
		{
			GameObject model = base.GetModel();
			if (model != null)
			{
				List<Transform> list = new List<Transform>();
				for (int i = 0; i < model.transform.childCount; i++)
				{
					if (model.transform.GetChild(i).gameObject.activeSelf && model.transform.GetChild(i).name.IndexOf("link") != -1)
					{
						list.Add(model.transform.GetChild(i));
					}
				}
				return list.ToArray();
			}
			Debugger.LogWarning("Model 被删除了", new object[0]);
			return new Transform[0];
		}

		/// <summary>
		/// Same filter as VisibleLink but without the active check, so hidden segments are
		/// included.
		/// </summary>
		private Transform[] GetAllLinks()
		{
			GameObject model = base.GetModel();
			if (model != null)
			{
				List<Transform> list = new List<Transform>();
				for (int i = 0; i < model.transform.childCount; i++)
				{
					if (model.transform.GetChild(i).name.IndexOf("link") != -1)
					{
						list.Add(model.transform.GetChild(i));
					}
				}
				return list.ToArray();
			}
			Debugger.LogWarning("Model 被删除了", new object[0]);
			return new Transform[0];
		}

		/// <summary>
		/// Children that already have a NavMeshObstacle are skipped, so calling this again neither
		/// duplicates nor resizes them.
		/// </summary>
		public void InitLinkObstacle()
		{
			Transform[] allLinks = this.GetAllLinks();
			for (int i = 0; i < allLinks.Length; i++)
			{
				GameObject gameObject = allLinks[i].gameObject;
				NavMeshObstacle navMeshObstacle = gameObject.GetComponent<NavMeshObstacle>();
				if (navMeshObstacle == null)
				{
					navMeshObstacle = gameObject.AddComponent<NavMeshObstacle>();
					BoxCollider component = gameObject.GetComponent<BoxCollider>();
					// The box takes the link's BoxCollider size when there is one, otherwise 1 by
					// 2 by 1, and is centred 0.5 up in local space.
					Vector3 vector = new Vector3(1f, 2f, 1f);
					if (component)
					{
						vector = component.size;
					}
					navMeshObstacle.shape = NavMeshObstacleShape.Box;
					navMeshObstacle.center = new Vector3(0f, 0.5f, 0f);
					navMeshObstacle.size = vector;
					// Carving cuts the obstacle's area out of the NavMesh, instead of only
					// steering agents around it.
					navMeshObstacle.carving = true;
				}
			}
		}

		public int GetLinkBottomIndex()
		{
			return this._linkBottomIndex;
		}

		public int GetLinkBottomShadowIndex()
		{
			return this._linkBottomShadowIndex;
		}

		/// <summary>
		/// Plain storage; this class never reads these indices itself.
		/// </summary>
		public void SetLinkBottomDatas(int bottomIndex, int shadowIndex)
		{
			this._linkBottomIndex = bottomIndex;
			this._linkBottomShadowIndex = shadowIndex;
		}
	}
}
