/*
 * Registers this sphere collider with the nearest SpringManager found on its own object or an
 * ancestor, and draws the sphere in the editor.
 */
namespace UnityChan
{
	// 软体骨骼碰撞控制器，挂点需要在软体骨骼父对象上，挂点对象必须包含于软体骨骼父对象中
	public class SpringCollider : UnityEngine.MonoBehaviour {

	
	    public float radius = 0.5f;
	
	    public void Awake(){
	        // 查找自身所有父对象，直到找到一个拥有SpringManager的对象
	        int num = 0;
	        // The search checks this object first, then each parent in turn.
	        var springManager = SpringManager.GetParentSpringManager(this.transform, ref num);
	
	        if(springManager!=null){
	            // 添加自身到SpringManager
	            springManager.AddCollider(this);
	        }else{
	            UnityEngine.Debug.LogError("未找到SpringManager对象!");
	        }
	    }
	
		void OnDrawGizmos() {
			UnityEngine.Gizmos.color = UnityEngine.Color.green;
			// The green wire sphere shows the registered radius in the Scene view.
			UnityEngine.Gizmos.DrawWireSphere(this.transform.position, radius);
		}
	
	}

}
