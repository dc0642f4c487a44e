/*
 * Picks the sprite animation on start: the Ocean and Smoke styles set their name prefix and enable
 * the animation, and any other style leaves it as configured.
 */
using UnityEngine;

public class BuildEffectDync : MonoBehaviour {
    public EffectStyle effectstyle;
    public UISpriteAnimation animationSprite;
    // Use this for initialization
    void Start() {
        if (this.effectstyle == EffectStyle.Ocean) {
            this.animationSprite.namePrefix = "ocean";
            this.animationSprite.enabled = true;
        }
        else if (this.effectstyle == EffectStyle.Smoke) {
            this.animationSprite.namePrefix = "smoke";
            this.animationSprite.enabled = true;
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
