/*
 * Fills one seam row: the name is set at once, while the series text, product thumbnail and seam
 * image arrive through callbacks on SeamItemModel.
 */
using UnityEngine;
using com.sytelor;

public class FullShotSeam : MonoBehaviour {
	//砖缝贴图
	[SerializeField]
	private UITexture _seamTex;
	//砖缝色块
	[SerializeField]
	private UITexture _seamColor;
	//砖缝名字
	[SerializeField]
	private UILabel _seamName;
	[SerializeField]
	private UILabel _seamSeries;
	//信息初始化
	public void InfoSet(SeamItemModel seam){
		_seamName.text = seam.name;
		seam.GetCategoryName (text => {
			_seamSeries.text = text;
		});
        seam.GetProductThumbnail(tex =>{
			// The widget's longer side, read before the new texture is applied, is the bound the
			// image is fitted into.
			int width = _seamTex.width;
			int height = _seamTex.height;
			int maxSide = width >= height ? width : height;
			_seamTex.mainTexture = tex;
			_SetImageSize (ref _seamTex,maxSide);
		});
        seam.GetSeamImage(tex =>{
			int width = _seamColor.width;
			int height = _seamColor.height;
			int maxSide = width >= height ? width : height;
			_seamColor.mainTexture = tex;
			_SetImageSize (ref _seamColor,maxSide);
			});
	}

	void _SetImageSize(ref UITexture tex,int max){
		tex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		// MakePixelPerfect first sizes the widget to the texture so aspectRatio reflects it; wide
		// images are then fixed by width and tall ones by height, e.g. 400x200 into 100 gives
		// 100x50.
		tex.MakePixelPerfect ();
		if (tex.aspectRatio >= 1) {
			tex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			tex.width = max;
		}else
		{
			tex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			tex.height = max;
		}
	}
}
