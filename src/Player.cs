/*
 * Controls the player character each frame. Update reads ramped input, chooses a horizontal speed
 * for water, roll, climb or bow, then applies ice sliding, platform drop-through, ground, water,
 * wall and mushroom jumps, facing and door exit before writing the velocity. Sensor callbacks
 * handle water splashes, riding moving platforms and ignoring platforms as walls. Trigger contacts
 * collect coins, hearts and caps, and death slows time and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : Pawn, IStatus, ICollider2DCheck {
    
    [Header("Player")]
    public float velocity = 5;
    public float jump = 5;
    public float border = 1;
    public float rollVel = 10;
    public float climbVel = 3;
    [HideInInspector]
    public Vector3 axis = Vector3.zero;

    [Header("References")]
    public PlayerTable playerTable;
    public SpriteAnim prefSplash;
    public new Camera camera;
    public Bow bow;
    public Transform fly;
    public AudioSource steps;

    private float _dir = 1;
    public float dir { get { return _dir; } }
    /// <summary>
    /// Set while paused. Frames with a jump press are then skipped until a frame without one clears
    /// it, so the press that ends a pause does not jump.
    /// </summary>
    bool ignoreJump;

    StatusHud statusHud { get { return status as StatusHud; } }
    private Collider2D col1;
    private Collider2D col2;

    void Start() {
        PlayerTable.singleton = playerTable;
        fly.parent = null;
        camera.transform.parent = null;
        statusHud.addCoin(0);
        statusHud.addCap(0);
    }

    void Update () {

        if (Time.timeScale == 0) {
            ignoreJump = true;
            return;
        } else if (ignoreJump && InputManager.jumpDown) {
            return;
        } else {
            ignoreJump = false;
        }
        
        // The ramped axis stays in axis for the next frame. Only the _axis copy is scaled into a
        // velocity.
        Vector3 _axis = InputManager.getAxis(ref axis);

        if (cols.water.inCollisionSameTag) {

            // Heavy drag and low gravity make the player sink slowly in water, and horizontal
            // speed is halved.
            rigb.drag = 8;
            rigb.gravityScale = 0.4f;
            
            _axis.x *= velocity * 0.5f;
        } else {

            rigb.drag = 0;
            rigb.gravityScale = 1;

            // The first matching state wins: roll uses rollVel, climb uses 2, and otherwise
            // velocity applies unless bow slowdown is active. In that last case the raw ramp of at
            // most 1 is used.
            if (actor.stRoll.bRollVel()) {
                _axis.x *= rollVel;
            } else 
            if (actor.stClimb.active) {
                _axis.x *= 2;
            } else 
            if (!actor.stBow.bBowVel()) {
                _axis.x *= velocity;
            }
                
        }

        if (cols.ice.inCollisionSameTag && cols.jump.inCollision) {
            // On ice, the new speed keeps 98% of the current one and adds 2% of the input. A
            // player at speed 5 with no input moves at 4.9 the next frame.
            _axis.x = rigb.velocity.x * 0.98f + _axis.x * 0.02f;
        }
        
        // Holding down on a platform or box turns off collision with it for 0.8 s. The jump and
        // wall sensors ignore it for the same time, so the player drops through.
        if (_axis.y < -0.5f) {
            if (cols.jump.col != null) {
                if (cols.jump.col.CompareTag("platform") || cols.jump.col.CompareTag("box")) {
                    // Restores any earlier ignored pair first, so only one pair is ignored at a
                    // time.
                    clearIgnore();
                    
                    col1 = cols.capsule;
                    col2 = cols.jump.col;
                    
                    Physics2D.IgnoreCollision(col1, col2, true);
                    Invoke("clearIgnore", 0.8f);
                    
                    cols.jump.ignoreCollision(col2, 0.8f);
                    cols.wall.ignoreCollision(col2, 0.8f);
                }
            }
        }

        // Keeps the current vertical speed unless a jump below replaces it.
        _axis.y = rigb.velocity.y;
        // The ground sensor or water of the sensor's tag allows a normal jump. The wall sensor is
        // checked only when neither matches.
        if (InputManager.jumpDown && (cols.jump.isOverlap() || (cols.water.isOverlap() && cols.water.isSameTag))) {
            _axis.y = jump;
            if (cols.water.inCollisionSameTag) {
                GameAssets.playSfx(PlayerTable.sfxJumpWater, 0.8f);
            } else {
                GameAssets.playSfx(PlayerTable.sfxJump, 0.6f);
            }
        } else 
        if (InputManager.jumpDown && cols.wall.isOverlap()) {
            _axis.y = jump;
            GameAssets.playSfx(PlayerTable.sfxJump, 0.8f);
        }

        // Bounces 1.3 times higher off a mushroom touched while not standing on ground.
        if (cols.mushroom.inCollision && !cols.jump.inCollision && cols.mushroom.isSameTag) {
            _axis.y = jump * 1.3f;
            cols.mushroom.col.GetComponent<InstanceMushroom>().jump();
        }

        // Footsteps stop when the ramped input is nearly zero or the player is airborne.
        if (Mathf.Abs(axis.x) <= 0.01f || !cols.jump.inCollision) {
            steps.Stop();
        }
        
        rigb.velocity = _axis;

        // Flipping localScale mirrors the sprite and every child, including the bow.
        if (axis.x > 0 && _dir < 0) {
            _dir = 1;
            transform.localScale = new Vector3(dir, 1, 1);
        } else 
        if (axis.x < 0 && _dir > 0) {
            _dir = -1;
            transform.localScale = new Vector3(dir, 1, 1);
        }

        if (InputManager.jumpDown && cols.door.inCollision && cols.door.isSameTag) {
            // The door loads the next level, passing the number of caps collected.
            SaveMaster.loadNextLevel(statusHud.numCaps);
        }

        actor.stClimb.update();
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.CompareTag("coin")) {
            col.gameObject.SetActive(false);
            statusHud.addCoin(1);
            GameAssets.playSfx(AssetsTable.sfxCoin, 0.7f);
        } else 
        if (col.CompareTag("heart") && status.addHp(1)) {
            // A heart stays in the scene when addHp refuses it.
            col.gameObject.SetActive(false);
            GameAssets.playSfx(PlayerTable.sfxHeart, 0.6f);
        } else 
        if (col.CompareTag("cap")) {
            col.gameObject.SetActive(false);
            statusHud.addCap(1);
        }
    }

    public void clearIgnore() {
        // Before the first drop-through there is nothing to clear.
        if (col2 != null) Physics2D.IgnoreCollision(col1, col2, false);
    }
    
    #region ICOLLIDER2DCHECK

    static RaycastHit2D hit;

    public void onColEnter(Collider2DCheck obj) {
        
        if (obj == cols.water && cols.water.isSameTag) {

            // Casts down from one unit above the water sensor, so the splash appears at the water
            // surface found on that layer.
            hit = Physics2D.Raycast(cols.water.transform.position + Vector3.up, Vector3.down, 2f, cols.water.layerMask);
            splash(hit.point);

        } else if (obj == cols.wall) {

            if (obj.col.CompareTag("platform")) {
                // Releases a platform touched by the wall sensor at once, so platforms do not act
                // as walls.
                obj.exitCollision();
            }

        } else if (obj == cols.jump) {
            enterPlatform();
        }
    }

    public void onColExit(Collider2DCheck obj) {
        if (obj == cols.jump) {
            exitPlatform();
        }
    }

    public void onHit() {
        AssetsTable.instantiateHit(transform.position + Vector3.up * 0.22f, null).color = Color.yellow;
        GameAssets.playSfx(PlayerTable.sfxHit);
    }

    public void onDie() {

        enabled = false;
        // Slows time to a fifth. Invoke runs on scaled time, so the reload comes about one real
        // second later.
        Time.timeScale = 0.2f;

        anim.Play("die");
        onHit();
        Invoke("reload", 0.2f);
    }
    
    private void reload() {
        Time.timeScale = 1;
        // Reloads the scene that is currently open.
        SceneManager.LoadScene(Application.loadedLevelName);
    }
    
    #endregion //ICOLLIDER2DCHECK

    private void splash(Vector3 pos) {
        
        if (!actor.stMove.active) {
            actor.stMove.play();
        }

        SpriteAnim obj = Instantiate(prefSplash, pos, Quaternion.identity);
        obj.gameObject.SetActive(true);
        // Removes the splash effect after 0.8 s.
        Destroy(obj.gameObject, 0.8f);
    }
    
    private void enterPlatform() {
        // Parents the player to a non-static platform so that the player moves with it, and
        // exitPlatform unparents. Both read cols.jump.col, which is still set when onColExit runs.
        if (cols.jump.col.CompareTag("platform") && !cols.jump.col.gameObject.isStatic) {
            transform.parent = cols.jump.col.transform;
        }
    }
    
    private void exitPlatform() {
        if (cols.jump.col.CompareTag("platform")) {
            transform.parent = null;
        }
    }
}
