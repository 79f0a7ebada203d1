/*
 * Applies tiles to the room's areas. Each frame, Update looks for areas without a UIEventListener;
 * finding any marks a newly loaded room, so it clears the stored schemes and undo history. It then
 * wires clicks to rotation and the settings event, and drags to tile offset. Dropping a product
 * runs OnReleaseTile, which raycasts to the area under the pointer. Every change goes through
 * _Change, which pushes an undo step that restores a copy of the previous scheme, then writes the
 * new scheme into the material through _Apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 铺贴：把当前铺贴方式与各通道的产品铺到松手处的区域；点区域可调砖缝、旋转瓷砖，拖区域可平移瓷砖；每步可撤销
    /// </summary>
    public class PavingManager : Singleton<PavingManager> {
        #region 当前选择
        public static PavingTypeItemModel PavingTypeItem { get; set; }
        public static GoodsCommonItemModel ProductItem_Main { get; set; }
        public static GoodsCommonItemModel ProductItem_Red { get; set; }
        public static GoodsCommonItemModel ProductItem_Green { get; set; }
        public static GoodsCommonItemModel ProductItem_Blue { get; set; }

        /// <summary>
        /// 正把产品拖进房间
        /// </summary>
        public static bool IsDraging { get; private set; }
        #endregion

        /// <summary>
        /// Shader texture slots, in the same order as the Products array.
        /// </summary>
        private static readonly string[] _channels = { "_MainTex", "_RedTex", "_GreenTex", "_BlueTex" };

        /// <summary>
        /// 点了房间里的区域
        /// </summary>
        public event Action<Renderer> onAreaSettingEvent;

        /// <summary>
        /// 新打开的房间：区域照当前亮度，接上点按与拖动，之前房间的方案与改动作废
        /// </summary>
        private void Update() {
            // The listener attached below marks an area as handled, so this list stays empty until
            // a new room brings unwired areas.
            List<Renderer> areas = PavingAreaUtility.Areas.FindAll(a => a.GetComponent<UIEventListener>() == null);
            if(areas.Count == 0)
                return;
            RoomSceneInfo.Clear();
            Singleton<UndoCommandManager>.Instance.Clear();
            foreach(Renderer area in areas) {
                area.material.SetFloat("_LightIntensity", ShaderUtility.GlobalLightIntensity);
                UIEventListener listener = UIEventListener.Get(area.gameObject);
                listener.onClick = g => _OnClickArea(area);
                listener.onDragStart = g => {
                    // An empty change at drag start records the offset before the drag. The drag
                    // updates below write the offset directly, so a whole drag undoes in one step.
                    if(AppConfig.IsEnableTileOffset)
                        _Change(area, s => { });
                };
                listener.onDrag = (g, delta) => {
                    if(AppConfig.IsEnableTileOffset) {
                        RoomSceneSchemeModel scheme = RoomSceneInfo.Get(area);
                        // For example, a drag delta of (100, 0) moves the offset by 0.1 in x.
                        scheme.Offset += delta * 0.001f;
                        area.material.SetVector("_Offset", scheme.Offset);
                    }
                };
            }
        }

        public void OnDragTile() {
            IsDraging = true;
        }

        public void OnReleaseTile() {
            if(!IsDraging)
                return;
            IsDraging = false;
            RaycastHit hit;
            // Nothing happens when the ray hits nothing or an object that is not an area; the drag
            // flag is already cleared either way.
            if(!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                return;
            Renderer area = hit.collider.GetComponent<Renderer>();
            if(!PavingAreaUtility.Areas.Contains(area))
                return;
            _Change(area, scheme => {
                scheme.Pave = PavingTypeItem;
                // Without a paving type only the main slot is kept. Otherwise
                // display_channel_number sets how many of the four products are kept; for example,
                // 2 keeps main and red and sets green and blue to null.
                int channels = PavingTypeItem == null ? 1 : int.Parse(PavingTypeItem.display_channel_number);
                scheme.Products = new[] { ProductItem_Main, ProductItem_Red, ProductItem_Green, ProductItem_Blue }.Select((p, i) => i < channels ? p : null).ToArray();
                scheme.GapModel = null;
                // The seam is reset first, then set to the first seam of the first entry in
                // ProductList when there is one.
                if(scheme.ProductList.Count > 0)
                    scheme.ProductList[0].GetSeamList(seams => scheme.GapModel = seams.FirstOrDefault());
            });
        }

        /// <summary>
        /// 调整面板关上：砖缝与缩放已随滑条写进材质，不记入撤销
        /// </summary>
        public void OnAdjustEnded() {
        }

        private void _OnClickArea(Renderer area) {
            if(AppConfig.IsEnableTileRotation)
                _Change(area, scheme => scheme.Rotation = (scheme.Rotation + 90) % 360);
            if(onAreaSettingEvent != null)
                onAreaSettingEvent(area);
        }

        /// <summary>
        /// 改区域的方案，先记下改之前的以便撤销
        /// </summary>
        private void _Change(Renderer area, Action<RoomSceneSchemeModel> change) {
            // A copy is taken so that later edits to the live scheme do not change what undo
            // restores.
            RoomSceneSchemeModel last = RoomSceneInfo.Get(area).Copy();
            Singleton<UndoCommandManager>.Instance.Push(() => {
                RoomSceneInfo.Set(area, last);
                _Apply(area, last);
            });
            RoomSceneSchemeModel scheme = RoomSceneInfo.Get(area);
            change(scheme);
            _Apply(area, scheme);
        }

        /// <summary>
        /// 方案写进区域的材质：铺贴方式的图、各通道产品的图、平移与旋转
        /// </summary>
        private void _Apply(Renderer area, RoomSceneSchemeModel scheme) {
            Material material = area.material;
            // Each slot is cleared before its new texture is requested, so a slot left empty does
            // not keep an old image; the requested textures arrive later through callbacks.
            material.SetTexture("_PaveTex", null);
            if(scheme.Pave != null)
                scheme.Pave.GetThumbnail(tex => material.SetTexture("_PaveTex", tex));
            for(int i = 0; i < _channels.Length; i++) {
                string channel = _channels[i];
                material.SetTexture(channel, null);
                // Products is indexed by slot, so it must hold at least four entries.
                if(scheme.Products[i] != null)
                    scheme.Products[i].GetImage_512(tex => material.SetTexture(channel, tex));
            }
            material.SetVector("_Offset", scheme.Offset);
            material.SetFloat("_Rotation", scheme.Rotation);
            Debug.Log("铺贴 " + area.name + "：" + (scheme.Pave == null ? "" : scheme.Pave.name) + " " + string.Join(" | ", scheme.Products.Select(p => p == null ? "-" : p.goods_name).ToArray()) + " 偏移" + scheme.Offset + " 旋转" + scheme.Rotation);
        }
    }
}
