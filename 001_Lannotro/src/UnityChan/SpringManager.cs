/*
 * Keeps lists of spring bones and colliders that register themselves, and every LateUpdate asks
 * each bone, in ascending depthInHierarchy order, to update against all registered colliders using
 * the shared dynamicRatio. Bones are sorted once in Start, and again whenever AddBone is called
 * with sort set.
 */
using System;
using UnityEngine.Serialization;

namespace UnityChan
{
    // UnityChan软体骨骼管理器
    public class SpringManager : UnityEngine.MonoBehaviour
    {

        [UnityEngine.Range(0.0f, 1.0f)]
        public float dynamicRatio = 1.0f;          // 动态衰减率

        private System.Collections.Generic.List<SpringBone> springBones
            = new System.Collections.Generic.List<SpringBone>();
        private System.Collections.Generic.List<SpringCollider> springColliders
            = new System.Collections.Generic.List<SpringCollider>();

        // 添加骨骼
        public void AddBone(SpringBone bone, bool sort = false)
        {
            // Without sort, a bone added after Start stays at the end of the list until SortBones
            // is called.
            springBones.Add(bone);

            if (sort)
            {
                SortBones();
            }
        }

        // 添加碰撞体
        public void AddCollider(SpringCollider collider)
        {
            springColliders.Add(collider);
        }

        // 对骨骼操作权限进行排序
        public void SortBones()
        {
            springBones.Sort(delegate (SpringBone item1, SpringBone item2)
            {
                // Sorts in ascending depth order; List.Sort is not stable, so bones at equal depth
                // may swap places.
                return item1.depthInHierarchy.CompareTo(item2.depthInHierarchy);
            });
        }

        // 开始初始化
        void Start()
        {
            SortBones();
        }

        // 更新骨骼状态（动画播放之后执行，否则如果骨骼由动画驱动会出现问题）
        void LateUpdate()
        {
            // A ratio of exactly 0 skips every bone update for the frame.
            if (dynamicRatio != 0)
            {
                for (var i = 0; i < springBones.Count; i++)
                {
                    // Every bone receives the full collider list.
                    springBones[i].UpdateSpring(dynamicRatio, springColliders);
                }
            }
        }

        // 获取父节点上的SpringManager
        public static SpringManager GetParentSpringManager(UnityEngine.Transform t, ref int depth)
        {
            var sm = t.GetComponent<SpringManager>();

            if (sm != null)
            {
                return sm;
            }

            // Counts each level climbed without finding a manager: a manager on the grandparent
            // leaves depth two higher, and one on the object itself leaves it unchanged.
            depth++;

            if (t.parent != null)
            {
                return GetParentSpringManager(t.parent, ref depth);
            }

            // When the root is reached with no manager, depth has counted every level of the path.
            return null;
        }

    }

}
