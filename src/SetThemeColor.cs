/*
 * Applies one of five themes by index, which must lie in 0 to 4, the range of colors. Index 0
 * tints every renderer in SRs gray, while any other index tints only cardBgs. Each index then
 * swaps the delete, share and view button sprites and every oval sprite to its matching set.
 */
using UnityEngine;
using Vuforia;

// 用于切换主题色、切换按钮 sprite
public class SetThemeColor : MonoBehaviour {
	public SpriteRenderer button_deleteSR;
	public SpriteRenderer button_shareSR;
	public SpriteRenderer button_viewSR;
	public SpriteRenderer[] ovalSRs;
	public SpriteRenderer[] cardBgs ;
	/// <summary>
	/// Theme colors by index: 0 is a neutral gray, and 1 to 4 pair with the sprite sets numbered 1
	/// to 4.
	/// </summary>
	private Color[] colors = {new Color(0.6f, 0.6f, 0.6f, 1),
		new Color(0.78f, 0.43f, 0.84f, 1),
		new Color(0.99f, 0.44f, 0.8f, 1),
		new Color(0.46f, 0.93f, 0.27f, 1),
		new Color(0.32f, 0.78f, 1.0f, 1)};
	
	public Sprite button_delete, button_delete1,button_delete2,button_delete3,button_delete4;
	public Sprite button_share, button_share1,button_share2,button_share3,button_share4;
	public Sprite button_view, button_view1,button_view2,button_view3,button_view4;
	public Sprite oval, oval1, oval2, oval3, oval4;
	
	// prefab sprite 调色
	public int colorIndex = 0;
	/// <summary>
	/// Tinted only by theme 0; other themes leave these renderers as they were.
	/// </summary>
	public SpriteRenderer[] SRs ;
	
	public void SetTheme(int index){
		// Theme 0 colors SRs, not cardBgs, so card backgrounds keep whatever color an earlier
		// theme gave them.
		if (index == 0) {
			ApplyAllColor(colors[index]);
		} else {
			ApplyCardBgColor (colors[index]);
		}
		SetBtnsSprite (index);
	}
	
	// 替换 card bg
	private void ApplyCardBgColor(Color c) {
		for (int i = 0; i < cardBgs.Length; i++) {
			cardBgs[i].color = c;	
		}
	}
	
	private void ApplyAllColor(Color c) {
		for (int i = 0; i < SRs.Length; i++) {
			SRs[i].color = c;	
		}
	}
	
	/// <summary>
	/// Each case assigns the sprite set with the same number suffix, and case 0 uses the unsuffixed
	/// set.
	/// </summary>
	private void SetBtnsSprite(int index) {
		switch(index) {
		case 0:
			button_deleteSR.sprite = button_delete;
			button_shareSR.sprite = button_share;
			button_viewSR.sprite = button_view;
			for (int i = 0; i < ovalSRs.Length; i++) {
				ovalSRs[i].sprite = oval;	
			}
			break;
		case 1:
			button_deleteSR.sprite = button_delete1;
			button_shareSR.sprite = button_share1;
			button_viewSR.sprite = button_view1;
			for (int i = 0; i < ovalSRs.Length; i++) {
				ovalSRs[i].sprite = oval1;	
			}
			break;
		case 2:
			button_deleteSR.sprite = button_delete2;
			button_shareSR.sprite = button_share2;
			button_viewSR.sprite = button_view2;
			for (int i = 0; i < ovalSRs.Length; i++) {
				ovalSRs[i].sprite = oval2;	
			}
			break;
		case 3:
			button_deleteSR.sprite = button_delete3;
			button_shareSR.sprite = button_share3;
			button_viewSR.sprite = button_view3;
			for (int i = 0; i < ovalSRs.Length; i++) {
				ovalSRs[i].sprite = oval3;	
			}
			break;
		case 4:
			button_deleteSR.sprite = button_delete4;
			button_shareSR.sprite = button_share4;
			button_viewSR.sprite = button_view4;
			for (int i = 0; i < ovalSRs.Length; i++) {
				ovalSRs[i].sprite = oval4;	
			}
			break;
		default:break;
		}
	}
}
