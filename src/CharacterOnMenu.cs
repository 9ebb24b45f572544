/*
 * Keeps a menu character's sprites in step with the hoshikui and costume selections held in
 * GlobalObject. Start caches both IDs and builds the look once, and Update compares them every
 * frame and rebuilds only when either one changes. UpdateCharacter loads a character sprite sheet
 * and matches its sprites by name to child SpriteRenderers and Anima2D SpriteMeshInstances. It
 * then sets the Model child's scale and turns every costume slot transparent. When the costume ID
 * is not negative, it loads that costume's sheet and makes the matched slots visible again.
 */
using UnityEngine;
using System;

public class CharacterOnMenu : MonoBehaviour {

	private string[] costumePartsName;

	private Animator anim;

	int hoshikuiID;
	int costumeID;

	// Use this for initialization
	void Start () {
		hoshikuiID = GlobalObject.GetHoshikui();
		costumeID = GlobalObject.GetCostume();

		UpdateCharacter();
	}
	
	// Update is called once per frame
	void Update () {
		// Polling catches a selection change made anywhere else without any event wiring, and the
		// cached IDs stop the sprite reload from running on frames where nothing changed.
		if(hoshikuiID != GlobalObject.GetHoshikui() || costumeID != GlobalObject.GetCostume()){
			hoshikuiID = GlobalObject.GetHoshikui();
			costumeID = GlobalObject.GetCostume();
			
			UpdateCharacter();
		}
	}

	void UpdateCharacter(){
		//ほしくいを設定
		string path;

		//ほしくいを差し替え
		path = string.Format("Sprites/Character/Character{0:D3}", GlobalObject.instance.HoshikuiResID[hoshikuiID]);
		// {0:D3} pads the resource ID to three digits, so an ID of 7 loads
		// Sprites/Character/Character007; the ID comes from HoshikuiResID, not directly from the
		// selection index.
		Sprite[] characterSprites = Resources.LoadAll<Sprite>(path);
		SpriteRenderer[] characterParts = GetComponentsInChildren<UnityEngine.SpriteRenderer>();
		foreach(SpriteRenderer spr in characterParts){
			// Matching is by exact object name, so a child with no same-named sprite in the sheet
			// keeps whatever sprite it already had.
			Sprite characterSprite = Array.Find(characterSprites, sprite => sprite.name.Equals(spr.name));
			if(characterSprite != null) spr.sprite = characterSprite;
		}
		
		Anima2D.SpriteMeshInstance[] characterPartMeshes = GetComponentsInChildren<Anima2D.SpriteMeshInstance>();
		foreach(Anima2D.SpriteMeshInstance spm in characterPartMeshes){
			Sprite characterSprite = Array.Find(characterSprites, sprite => sprite.name.Equals(spm.name));
			// For mesh parts the sprite goes onto the instance's spriteMesh rather than onto the
			// instance itself.
			if(characterSprite != null) spm.spriteMesh.sprite = characterSprite;
		}

		//星くいいだけスケールを小さく
		if(GlobalObject.gSelectedHoshikui == 2){
			transform.FindChild("Model").transform.localScale = new Vector3(0.275f, 0.275f, 1f);
		}else{
			transform.FindChild("Model").transform.localScale = new Vector3(0.342187f, 0.342187f, 1f);
		}

		//コスチュームを見えないようにする
		costumePartsName = new string[]{
			"cloth_Costume", "clothL_Costume", "clothR_Costume", "neck_Costume", "hold_Costume_L", 
			"hold_Costume_R", "shoesL_Costume", "shoesR_Costume", "mant_Costume", "waist_Costume", "hut_Costume"};

		// Every listed slot is made fully transparent first, so a slot the new costume has no
		// sprite for stays hidden instead of still showing the previous costume.
		foreach (string cName in costumePartsName) {
			SpriteRenderer costumePart1 = Array.Find(characterParts, SpriteRenderer => SpriteRenderer.name.Equals(cName));
			if (costumePart1 != null)
			{
				costumePart1.color = new Color(0,0,0,0);
			}
			Anima2D.SpriteMeshInstance costumePart2 = Array.Find(characterPartMeshes, SpriteMeshInstance => SpriteMeshInstance.name.Equals(cName));
			if (costumePart2 != null)
			{
				costumePart2.color = new Color(0,0,0,0);
			}
		}

		//設定されているコスチュームに差し替え
		if(costumeID >= 0){
			// A negative costume ID skips this whole block, leaving all costume slots transparent.
			path = string.Format("Sprites/Costume/Costume{0:D3}", GlobalObject.instance.CostumeResID[costumeID]);
			Sprite[] costumeSprites = Resources.LoadAll<Sprite>(path);
			bool isHidenHat = false;
			// Resource IDs 103, 104 and 107 select the other hat draw order further down.
			if(GlobalObject.instance.CostumeResID[costumeID] == 103 || 
			   GlobalObject.instance.CostumeResID[costumeID] == 104 || 
			   GlobalObject.instance.CostumeResID[costumeID] == 107) isHidenHat = true;

			foreach(Sprite cst in costumeSprites){
				SpriteRenderer costumePart1 = Array.Find(characterParts, SpriteRenderer => SpriteRenderer.name.Equals(cst.name));
				if(costumePart1 != null){
					costumePart1.sprite = cst;
					// Alpha goes back to 1 because the loop above left every costume slot at alpha
					// 0.
					costumePart1.color=new Color(1,1,1,1);
				}
				Anima2D.SpriteMeshInstance costumePart2 = Array.Find(characterPartMeshes, SpriteMeshInstance => SpriteMeshInstance.name.Equals(cst.name));
				if(costumePart2 != null){
					costumePart2.spriteMesh.sprite = cst;
					costumePart2.color=new Color(1,1,1,1);
					//帽子の描画レイヤーを表示する
					if(cst.name == "hut_Costume"){
						if(isHidenHat){
							// Only the hut_Costume mesh part gets a sorting order: 6 for the three
							// IDs flagged above, 2 for any other costume.
							costumePart2.sortingOrder = 6;
						}else{
							costumePart2.sortingOrder = 2;
						}
					}
				}
			}
		}

		anim = transform.FindChild("Model").GetComponent<Animator>();
	}
}
