/*
 * Shows the player's experience as a horizontally scaled fill sprite plus experience and level
 * labels, and refreshes whenever the player raises its experience-change event. Start caches the
 * fill transform and the usable width range before the first refresh, because the progress setter
 * skips all sprite work until that transform exists.
 */
using UnityEngine;

public class ExpBar : MonoBehaviour
{
   public UISprite Fill;
   public float FillMaxWitdh;
   public float FillMinWidth;
   private Transform mFillTrans;
   private float mProgress;
   private float FillWidth;


   public static ExpBar instance;
   public UILabel expLabel;
   public UILabel levelLabel;

   void Awake() {
       instance = this;
       // Subscribed in Awake and unsubscribed in OnDestroy; the first refresh waits for Start,
       // once the fill transform is cached.
       Player.ExperienceChangeEvent += OnExperienceChange;
   }

   void OnDestroy() {
       Player.ExperienceChangeEvent -= OnExperienceChange;
   }

   void Start()
   {
      mFillTrans = Fill.transform;
      // Width range that progress 0..100 is spread over, above FillMinWidth.
      FillWidth = FillMaxWitdh - FillMinWidth;
      OnExperienceChange();
   }   


   void OnResize()
   {

   }
   void OnExperienceChange() {
       progress = PlayerExperience.GetProgress(Player.instance.experience);
       expLabel.text = PlayerExperience.getLabel(Player.instance.experience);
       levelLabel.text = Player.instance.level.ToString();
   }


   
   public float progress
   {
      get { return mProgress; }
      set
      {
         
         mProgress = value;

         
         if (Fill == null || mFillTrans == null) return;

         // Is the foreground widget visible?
         if (mProgress <= 0) 
         {
            Fill.enabled = false;
         } 
         else 
         {
            Fill.enabled = true;
         }

        if (mProgress > 0f)
        {
            // Progress is a percentage: with min 10 and max 210, a progress of 50 gives 0.5*200+10
            // = 110 on x. At zero or below, the sprite is hidden and its old scale is left as it
            // was.
            mFillTrans.localScale = new Vector3(mProgress * .01f * FillWidth + FillMinWidth , 64, 1f);
        }
      }
  }
}
