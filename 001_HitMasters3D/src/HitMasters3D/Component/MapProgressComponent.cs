using UnityEngine;
using UnityEngine.UI;

namespace HitMasters3D.Component
{
    public class MapProgressComponent : MonoBehaviour
    {
        [SerializeField] private Text currentLevelNumText;
        [SerializeField] private RectTransform levelsRoot;
        [SerializeField] private Image currentLocationImage;
        [SerializeField] private Image nextLocationImage;
        
        public void Init(MapProgressData data)
        {
            if (levelsRoot.childCount > 0)
            {
                // The marks of an earlier Init go; the template (child 0) stays.
                for (int levelMarkNum = levelsRoot.childCount - 1; levelMarkNum > 0; levelMarkNum--)
                {
                    Destroy(levelsRoot.GetChild(levelMarkNum).gameObject);
                }
            }

            // The first child serves as the template for the cloned marks.
            var levelMark = levelsRoot.GetChild(0).GetComponent<LevelMark>().Image;
            // The template is the location's first level, which is always reached.
            levelMark.sprite = data.SpriteMarks[1];

            // Clones start at 1, with the template standing for position 0, giving
            // LocationLevelCount marks.
            for (int levelMarkNum = 1; levelMarkNum < data.LocationLevelCount; ++levelMarkNum)
            {
                var levelMarkClone = Instantiate(levelMark.gameObject, levelsRoot);
                TransformScaler.AddComponent(levelMarkClone, 1.25f, 1.25f);
                var childTransform = levelMarkClone.transform as RectTransform;

                // For example, 4 levels give an offset of 25, so on a bar 400 wide mark 2 sits at
                // x = 400 * 25 * 2 / 100 = 200.
                float posOffset = 100f / data.LocationLevelCount;
                childTransform.anchoredPosition = new Vector2(levelsRoot.rect.width * (posOffset * levelMarkNum) / 100, 0f);
                var image = childTransform.GetComponent<LevelMark>().Image;

                // A mark counts as reached when the current level's place in its location is at or
                // past the mark's place.
                if (data.CurrentLevel % data.LocationLevelCount >= levelMarkNum)
                {
                    // SpriteMarks needs two entries: index 1 for reached, index 0 for not reached.
                    image.sprite = data.SpriteMarks[1];
                }
                else
                {
                    image.sprite = data.SpriteMarks[0];
                }
            }

            UpdateCurrentLocation();

            void UpdateCurrentLocation()
            {
                int currentLevel = data.CurrentLevel;
                // Level 7 with 5 per location shows 3 and uses location 1, with location 2 as the
                // next one. SpriteLocations needs an entry past the current location.
                currentLevelNumText.text = ((currentLevel % data.LocationLevelCount) + 1).ToString();
                currentLocationImage.sprite = data.SpriteLocations[currentLevel / data.LocationLevelCount];
                nextLocationImage.sprite = data.SpriteLocations[currentLevel / data.LocationLevelCount + 1];
            }
        }
    }
}
