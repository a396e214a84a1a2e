/*
 * Building variant that turns off bottom tiles, construction assets, the progress bar, the bottom
 * arrow and UI setup. It does this by overriding each of them with an empty body.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class LinkBuilding : Building
    {

		public LinkBuilding()
		{
		}

		public override void InitBottoms(int width, int height)
		{
			
		}

		public override void InitBuildProcAssetPath(string fancePath, string halfPath)
		{
			//do nothing
		}

		public override void InitProcBar(GameObject canvasGO, Camera gameCamera, Camera uiCamera)
		{
			//do nothing
		}

		public override void SetBottomArrow(bool state)
		{
		}

		protected void InitGua(Transform trans)
		{
		}

		
		public override void InitUI(string hpBarPath, GameObject canvasGO, Camera gameCamera, Camera uiCamera)
		{
		}
    }
}
