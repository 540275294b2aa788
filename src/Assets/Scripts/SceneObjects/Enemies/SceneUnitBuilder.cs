/*
 * Builds the visual object for a GreenUnit at runtime from tk2d sprites, choosing a layout by the
 * unit's trait. Floater and spiker aliens both get a SceneFloater, and crawlers get a
 * SceneCrawler. Each unit becomes a child of the current GreenScene root, with a Root object under
 * it and sprites nested beneath. References to the moving parts are stored on the component.
 * Finally, the component receives the unit's traits and visibility and is bound to the unit
 * through SetGreenObject.
 */
using UnityEngine;

public class SceneUnitBuilder{
    /*
     * Create SceneUnit objects with unique design.
     */
    public static void CreateSceneUnit(GreenUnit greenUnit)
    {
        // Setting transform.parent keeps the new object's world position, so its local position is
        // only zeroed later, after the parts are built.
        GameObject newChild = new GameObject();
        // A level must be loaded here, since GreenController.Get().greenScene has to be set.
        newChild.transform.parent = GreenController.Get().greenScene.transform;
        newChild.name = greenUnit.trait.ToString();

        SceneObject script = null;

        if (greenUnit.trait == GreenObject.GreenTrait.ALIEN_FLOATER)
        {
            SceneFloater floater = newChild.AddComponent<SceneFloater>();
            script = floater;

            GameObject root = CreateRootObject(newChild);

            // Each nested sprite sits 0.05 further along -z than its parent.
            GameObject backSprite = CreateSprite(root, AtlasStorage.Get().abstactAtlas, "alienEnemySquare", new Color(0, 0.69411767f, 0.75686276f, 1), 0);
            floater.backSprite = backSprite.GetComponent<tk2dSprite>();
            GameObject eyeWhite = CreateSprite(backSprite, AtlasStorage.Get().abstactAtlas, "alienRedEye", new Color(1, 1, 1, 1), -0.05f);
            eyeWhite.GetComponent<tk2dSprite>().scale = 1.4f * Vector3.one;
            GameObject eyeBack = CreateSprite(eyeWhite, AtlasStorage.Get().abstactAtlas, "whiteEyeBack", new Color(1, 1, 1, 1), -0.05f);
            eyeBack.GetComponent<tk2dSprite>().scale = 0.5f * Vector3.one;
            // Each of the four spikes below pairs a spike_base on the body's edge with a spike
            // placed 0.135 along the base's local y, so the base's rotation turns the spike
            // outward. For example, the Left base is rotated 90 degrees about z, which maps local
            // +y to world -x, so its spike ends 0.135 further left.
            floater.eyeObject = eyeBack;

            // Top
            CreateSprite(CreateSprite(backSprite, AtlasStorage.Get().abstactAtlas, "spike_base",
                new Color(0.07058824f, 0.15686275f, 0.1764706f, 1),
                new Vector3(0, 0.389f, -0.05f), new Vector3(0, 0, 0)),
                AtlasStorage.Get().abstactAtlas, "spike",
                new Color(1, 0.3137255f, 0.3137255f, 1),
                new Vector3(0, 0.135f, 0.02f), new Vector3(0, 0, 0));

            // Bottom
            CreateSprite(CreateSprite(backSprite, AtlasStorage.Get().abstactAtlas, "spike_base",
                new Color(0.07058824f, 0.15686275f, 0.1764706f, 1),
                new Vector3(0, -0.381f, -0.05f), new Vector3(0, 0, 180)),
                AtlasStorage.Get().abstactAtlas, "spike",
                new Color(1, 0.3137255f, 0.3137255f, 1),
                new Vector3(0, 0.135f, 0.02f), new Vector3(0, 0, 0));

            // Left
            CreateSprite(CreateSprite(backSprite, AtlasStorage.Get().abstactAtlas, "spike_base",
                new Color(0.07058824f, 0.15686275f, 0.1764706f, 1),
                new Vector3(-0.38f, 0, -0.05f), new Vector3(0, 0, 90)),
                AtlasStorage.Get().abstactAtlas, "spike",
                new Color(1, 0.3137255f, 0.3137255f, 1),
                new Vector3(0, 0.135f, 0.02f), new Vector3(0, 0, 0));

            // Right
            CreateSprite(CreateSprite(backSprite, AtlasStorage.Get().abstactAtlas, "spike_base",
                new Color(0.07058824f, 0.15686275f, 0.1764706f, 1),
                new Vector3(0.38f, 0, -0.05f), new Vector3(0, 0, -90)),
                AtlasStorage.Get().abstactAtlas, "spike",
                new Color(1, 0.3137255f, 0.3137255f, 1),
                new Vector3(0, 0.135f, 0.02f), new Vector3(0, 0, 0));
        }
        else if (greenUnit.trait == GreenObject.GreenTrait.ALIEN_SPIKER)
        {
            SceneFloater floater = newChild.AddComponent<SceneFloater>();
            script = floater;
            GameObject root = CreateRootObject(newChild);
            // The long body is shifted down 0.245 and the eye up 0.24. This layout has one based
            // spike on top plus two bare spikes at x ±0.22, each tilted 31 degrees toward its own
            // side.
            GameObject backSprite = CreateSprite(root, AtlasStorage.Get().abstactAtlas, "long_alien", new Color(0, 0.69411767f, 0.75686276f, 1), new Vector3(0, -0.245f, 0), Vector3.zero);
            floater.backSprite = backSprite.GetComponent<tk2dSprite>();
            GameObject eyeWhite = CreateSprite(backSprite, AtlasStorage.Get().abstactAtlas, "alienRedEye", new Color(1, 1, 1, 1), new Vector3(0, 0.24f, -0.05f), Vector3.zero);
            eyeWhite.GetComponent<tk2dSprite>().scale = 1.4f * Vector3.one;
            GameObject eyeBack = CreateSprite(eyeWhite, AtlasStorage.Get().abstactAtlas, "whiteEyeBack", new Color(1, 1, 1, 1), -0.05f);
            eyeBack.GetComponent<tk2dSprite>().scale = 0.5f * Vector3.one;
            floater.eyeObject = eyeBack;
            // Top
            CreateSprite(CreateSprite(backSprite, AtlasStorage.Get().abstactAtlas, "spike_base",
                new Color(0.07058824f, 0.15686275f, 0.1764706f, 1),
                new Vector3(0, 0.578f, -0.05f), new Vector3(0, 0, 0)),
                AtlasStorage.Get().abstactAtlas, "spike",
                new Color(1, 0.3137255f, 0.3137255f, 1),
                new Vector3(0, 0.135f, 0.02f), new Vector3(0, 0, 0));
            // These side spikes attach straight to the body, without a spike_base.
            CreateSprite(backSprite, AtlasStorage.Get().abstactAtlas, "spike",
                new Color(1, 0.3137255f, 0.3137255f, 1),
                new Vector3(0.22f, 0.52f, 0.02f), new Vector3(0, 0, -31));
            CreateSprite(backSprite, AtlasStorage.Get().abstactAtlas, "spike",
                new Color(1, 0.3137255f, 0.3137255f, 1),
                new Vector3(-0.22f, 0.52f, 0.02f), new Vector3(0, 0, 31));
        }
        else if (greenUnit.trait == GreenObject.GreenTrait.CRAWLER)
        {
            SceneCrawler sceneCrawler = newChild.AddComponent<SceneCrawler>();
            script = sceneCrawler;

            GameObject root = CreateRootObject(newChild);

            GameObject backSprite = CreateSprite(root, AtlasStorage.Get().abstactAtlas, "elementExplosive011", new Color(1, 1, 1, 1), new Vector3(0, 0, 0), Vector3.zero);
            sceneCrawler.backSprite = backSprite.GetComponent<tk2dSprite>();
            GameObject eyeBack = CreateSprite(backSprite, AtlasStorage.Get().abstactAtlas, "elementExplosive001", new Color(1, 1, 1, 1), new Vector3(0, 0, -0.05f), Vector3.zero);
            eyeBack.GetComponent<tk2dSprite>().scale = 0.5f * Vector3.one;
            sceneCrawler.eyeBackObj = eyeBack;

            GameObject eyeWhite = CreateSprite(eyeBack, AtlasStorage.Get().abstactAtlas, "whiteEyeBack", new Color(1, 1, 1, 1), -0.05f);
            sceneCrawler.eyeSprite = eyeWhite.GetComponent<tk2dSprite>();
            sceneCrawler.eyeSprite.scale = 0.85f * Vector3.one;

            // The bolt comes from the metal atlas and uses a non-uniform scale, 0.4 by 0.3, set
            // 0.224 along the eye's local x.
            GameObject eyeBolt = CreateSprite(eyeBack, AtlasStorage.Get().metalAtlas, "elementMetal012", new Color(1, 1, 1, 1), new Vector3(0.224f, 0, 0.01f), Vector3.zero);
            eyeBolt.GetComponent<tk2dSprite>().scale = new Vector3(0.4f, 0.3f, 1);

            // Both legs use the same sprite and z offset; they differ only in the sign of their x
            // scale below.
            GameObject leg1 = CreateSprite(backSprite, AtlasStorage.Get().metalAtlas, "elementMetal057", new Color(1, 1, 1, 1), -0.15f);
            GameObject leg2 = CreateSprite(backSprite, AtlasStorage.Get().metalAtlas, "elementMetal057", new Color(1, 1, 1, 1), -0.15f);

            sceneCrawler.leg1 = leg1.GetComponent<tk2dSprite>();
            sceneCrawler.leg2 = leg2.GetComponent<tk2dSprite>();

            // The negative y scale flips both legs vertically, and leg2's negative x scale mirrors
            // it against leg1.
            sceneCrawler.leg1.scale = new Vector3(0.3f, -0.3f, 0.3f);
            sceneCrawler.leg2.scale = new Vector3(-0.3f, -0.3f, 0.3f);

            // The puff effect is attached to the unit object itself, not to Root.
            sceneCrawler.puffEffect = CreatePuffEffect(newChild);
        }

        // Any other trait leaves script null, so this line throws a NullReferenceException.
        // script.transform is newChild's transform, and this moves it to the scene root's origin.
        script.transform.localPosition = Vector3.zero;
        script.trait = greenUnit.trait;
        script.trait2 = greenUnit.trait2;
        script.visible = greenUnit.visible;
        script.SetGreenObject(greenUnit);
    }

    /// <summary>
    /// Builds a PuffEffect holder with an EmptyPuff child that carries four half-size yellow
    /// sprites at (±0.1, ±0.1), and returns the PuffEffect component.
    /// </summary>
    private static PuffEffect CreatePuffEffect(GameObject gameObject)
    {
        GameObject puffRoot = new GameObject();
        puffRoot.name = "PuffEffect";
        puffRoot.transform.parent = gameObject.transform;
        puffRoot.transform.localPosition = Vector3.zero;
        puffRoot.AddComponent<PuffEffect>();

        // The nested transform initializer sets properties on the new object's existing transform.
        // parent is assigned before localPosition, so the position is relative to puffRoot.
        GameObject puff = new GameObject
        {
            name = "EmptyPuff",
            transform =
            {
                parent = puffRoot.transform,
                localPosition = Vector3.zero
            }
        };

        GameObject puffPoint1 = CreateSprite(puff, AtlasStorage.Get().abstactAtlas, "explosive_broken", Color.yellow, 0);
        puffPoint1.transform.localPosition = new Vector3(0.1f, 0.1f, 0);
        puffPoint1.GetComponent<tk2dSprite>().scale = 0.5f * Vector3.one;

        GameObject puffPoint2 = CreateSprite(puff, AtlasStorage.Get().abstactAtlas, "explosive_broken", Color.yellow, 0);
        puffPoint2.transform.localPosition = new Vector3(0.1f, -0.1f, 0);
        puffPoint2.GetComponent<tk2dSprite>().scale = 0.5f * Vector3.one;

        GameObject puffPoint3 = CreateSprite(puff, AtlasStorage.Get().abstactAtlas, "explosive_broken", Color.yellow, 0);
        puffPoint3.transform.localPosition = new Vector3(-0.1f, -0.1f, 0);
        puffPoint3.GetComponent<tk2dSprite>().scale = 0.5f * Vector3.one;

        GameObject puffPoint4 = CreateSprite(puff, AtlasStorage.Get().abstactAtlas, "explosive_broken", Color.yellow, 0);
        puffPoint4.transform.localPosition = new Vector3(-0.1f, 0.1f, 0);
        puffPoint4.GetComponent<tk2dSprite>().scale = 0.5f * Vector3.one;

        return puffRoot.GetComponent<PuffEffect>();
    }

    /// <summary>
    /// Creates an empty child named Root. Its local position is whatever the parent assignment
    /// produces, since that assignment keeps world position.
    /// </summary>
    private static GameObject CreateRootObject(GameObject gameObject)
    {
        GameObject newRoot = new GameObject
        {
            name = "Root",
            transform = { parent = gameObject.transform }
        };
        
        return newRoot;
    }

    /// <summary>
    /// The sprite name also names the GameObject. parent is applied before localPosition and
    /// localRotation, so locPos and euler are relative to the parent.
    /// </summary>
    private static GameObject CreateSprite(GameObject parent, tk2dSpriteCollectionData atlasData, string spriteName, Color color, Vector3 locPos, Vector3 euler)
    {
        GameObject newSprite = new GameObject
        {
            name = spriteName,
            transform = {
                parent = parent.transform,
                localPosition = locPos,
                localRotation = Quaternion.Euler(euler)
            }
        };

        tk2dSprite texSprite = newSprite.AddComponent<tk2dSprite>();
        texSprite.SetSprite(atlasData, spriteName);
        texSprite.color = color;

        return newSprite;
    }

    /// <summary>
    /// Shorthand for a sprite offset only along z, with no rotation.
    /// </summary>
    private static GameObject CreateSprite(GameObject parent, tk2dSpriteCollectionData atlasData, string spriteName, Color color, float offset)
    {
        return CreateSprite(parent, atlasData, spriteName, color, new Vector3(0, 0, offset), Vector3.zero);
    }
}
