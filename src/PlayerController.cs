/*
 * Drives the player in a 2D platformer, frame by frame. Keyboard keys and on-screen button flags
 * stored on MainScene.Instance set a horizontal target speed and jumps; Update smooths these, adds
 * gravity and passes the result to CharacterController2D.move. The camera then follows rightward
 * and the player is clamped to its left edge. Button handlers registered in Start write shared
 * flags and _velocity, which Update reads on the next frame. Trigger contacts and linecasts below
 * the feet and above the head handle pickups, stomping, taking damage and bricks, changing form
 * through static GameContex flags, while coroutines started by name time the protection, cooldowns
 * and scripted sequences.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using PriraDor;

public class PlayerController : MonoBehaviour
{
    #region Properties

    // movement config
    public float gravity = -25f;
    /// <summary>
    /// Multiplied by normalizedHorizontalSpeed, which is ±0.66 while a direction is held, so the
    /// default target speed is 0.66 × 6 = 3.96 units per second.
    /// </summary>
    public float runSpeed = 6f;
    public float groundDamping = 2f; // how fast do we change direction? higher means faster
    /// <summary>
    /// Used instead of groundDamping while airborne; at 5 against 2, steering in the air converges
    /// on the target speed faster than on the ground.
    /// </summary>
    public float inAirDamping = 5f;
    /// <summary>
    /// Scales the jump impulse in Update: with the default gravity of -25, sqrt(1.8 × 2 × 25) ≈
    /// 9.49 at the default 2, and sqrt(1.8 × 1.2 × 25) ≈ 7.35 at 1.2.
    /// </summary>
    public float jumpHeight = 2f;

    [HideInInspector]
    private float normalizedHorizontalSpeed;
    /// <summary>
    /// Destroyed when the player dies or enters either PlayerTrigger_Cong sequence, and a
    /// Rigidbody2D takes over the motion from then on.
    /// </summary>
    public CharacterController2D _controller;
    private tk2dSpriteAnimator _animator;
    private RaycastHit2D _lastControllerColliderHit;
    /// <summary>
    /// Public and shared: Update rebuilds it every frame, and the jump button handlers overwrite
    /// its y component between frames.
    /// </summary>
    public Vector3 _velocity;

    /// <summary>
    /// Left bound of the playable area, rebuilt from the camera position whenever the camera moves
    /// right; Update pushes the player back to it.
    /// </summary>
    private float postLeftCamera_Cache = 0;

    //Die Config
    private float postPlayer_DieY;
    /// <summary>
    /// Set when contact shrinks the player and cleared by Finish_BaoVe; while it is true, enemy
    /// contact does no damage and stomping does not bounce.
    /// </summary>
    private bool baovePlayer = false; // player co bao ve hay khong
    /// <summary>
    /// While true, Update skips all movement and collision checks and runs only its death branch.
    /// </summary>
    public bool playerDie = false;

    //Shooting config
    public GameObject bullet_Obj; // bullet prefab
    /// <summary>
    /// A field, but only written and read inside the head-linecast loop, where it holds each
    /// probe's start height.
    /// </summary>
    float yLineCastChange = 0f;
    /// <summary>
    /// Set by a successful shot and cleared on shoot-button release; while true, Update plays the
    /// shoot clip on top of the movement clip.
    /// </summary>
    private bool isShoot = false;
    /// <summary>
    /// Cooldown gate for shooting: cleared on each shot and set again by ReadyShootAgain 0.268 s
    /// later.
    /// </summary>
    private bool readyShootAgain = true; //set ready shoot again

    //Jump config
    private bool isPlayerJumpX2 = false;
    /// <summary>
    /// Armed by a grounded jump press and consumed by one boost in Btn_PlayerJumpPress or
    /// Btn_PlayerJumpDown; button release and a brick hit above the head also disarm it.
    /// </summary>
    public bool isOkPressX2 = false;
    /// <summary>
    /// Counts onPressed calls while the jump button is held; Btn_PlayerJumptUp resets it to 0.
    /// </summary>
    private int timePressJump = 0;

    //Trigger CotCo 
    public GameObject matCongTrigger;
    /// <summary>
    /// Set by both PlayerTrigger_Cong methods so that falling below postPlayer_DieY during those
    /// sequences does not count as a death.
    /// </summary>
    private bool isTriggerMatCong = false;

    //Object Co
    public GameObject shieldObj;

    //Jump x2 ready
    private bool jumpX2ClickDup;
    #endregion
    /// <summary>
    /// Computes the death height as 0.5 below the camera's left marker and caches the
    /// CharacterController2D and sprite animator that the rest of the class uses. It also
    /// subscribes three handlers to the controller's collision and trigger events.
    /// </summary>
    private void Awake()
    {
        // Only the camera's x changes in this class, so this height holds for the whole level.
        postPlayer_DieY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y - 0.5f;
        _animator = GetComponent<tk2dSpriteAnimator>();
        _controller = GetComponent<CharacterController2D>();

        // listen to some events for illustration purposes
        _controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
        _controller.onTriggerExitEvent += onTriggerExitEvent;

    }

    /// <summary>
    /// Sets the first left bound and connects every on-screen button's down, up and pressed events
    /// to the handlers below. The extra 0.198 margin is used only here; later recalculations in
    /// Update use 0.1.
    /// </summary>
    private void Start()
    {
        //MoveCampaign Config
        postLeftCamera_Cache = (MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x) + 0.198f;

        //Add Event trigger Button
        MainScene.Instance.btn_PlayerLeft.onDown.AddListener(Btn_PlayerLeftDown);
        // Each direction button only sets a flag on MainScene.Instance; Update polls those flags
        // together with the arrow keys.
        MainScene.Instance.btn_PlayerRight.onDown.AddListener(Btn_PlayerRightDown);
        MainScene.Instance.btn_PlayerJump.onDown.AddListener(Btn_PlayerJumpDown);
        MainScene.Instance.btn_PlayerDown.onDown.AddListener(Btn_PlayerDownDown);
        MainScene.Instance.btn_PlayerShoot.onDown.AddListener(Btn_PlayerShootDown);

        MainScene.Instance.btn_PlayerLeft.onUp.AddListener(Btn_PlayerLeftUp);
        MainScene.Instance.btn_PlayerRight.onUp.AddListener(Btn_PlayerRightUp);
        MainScene.Instance.btn_PlayerJump.onUp.AddListener(Btn_PlayerJumptUp);
        // The jump button is the only one with an onPressed listener, which drives the long-press
        // boost.
        MainScene.Instance.btn_PlayerJump.onPressed.AddListener(Btn_PlayerJumpPress);
        MainScene.Instance.btn_PlayerDown.onUp.AddListener(Btn_PlayerDownUp);
        MainScene.Instance.btn_PlayerShoot.onUp.AddListener(Btn_PlayerShootUp);
    }


    #region Event Listeners
    /// <summary>
    /// Only returns on flat ground hits, whose normal points straight up, and does nothing for
    /// other hits.
    /// </summary>
    void onControllerCollider(RaycastHit2D hit)
    {
        // bail out on plain old ground hits cause they arent very interesting
        if (hit.normal.y == 1f)
            return;
    }

    /// <summary>
    /// Subscribed in Awake, but has an empty body.
    /// </summary>
    void onTriggerEnterEvent(Collider2D col)
    {
    }

    void onTriggerExitEvent(Collider2D col)
    {
    }

    #endregion

    #region Process Trigger Item


    /// <summary>
    /// Handles contact by tag in a fixed order: three pickups, a level-end object, and two enemy
    /// tags. Each pickup shows a 1000-point popup at the item, destroys the item, and parents a
    /// fresh effect at the player's origin.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.gameObject.tag == EncryptManager.getInstance().decode("IQkCHDc4AAYINwg="))
        {
            // Growth path: sets the shared isSupperMario flag, lifts the player 0.06 units, and
            // switches to the big jump clip.
            SoundManager.ToSupper();

            GameContex.isSupperMario = true;

            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.06f, 0);

            MainScene.Instance.InstanceTextScore(1000, col.transform.position);

            _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMBsaMxc1HTcFNgog"));

            // jumpHeight is 1.2 while big (here, and when the flower grows a small hero); shrinking
            // sets it back to 2.
            jumpHeight = 1.2f;

            Destroy(col.gameObject);


            // The effect is made a child and placed at local zero, so it follows the player.
            GameObject effectItem = (GameObject)Instantiate(MainScene.Instance.effectAnItem, Vector3.zero, Quaternion.identity);
            Transform item = effectItem.transform;

            item.parent = this.transform;
            item.localPosition = Vector3.zero;

        }
        else if (col.gameObject.tag == EncryptManager.getInstance().decode("JwcO"))
        {
            // This item's effect depends on form: an isSupperMario player gains shooting, while a
            // small player grows exactly as with the first pickup, except the lift is 0.05.
            if (GameContex.isSupperMario)
            {
                SoundManager.Trigger_Item();

                GameContex.isShooting = true;

                MainScene.Instance.InstanceTextScore(1000, col.transform.position);

                _animator.Play(EncryptManager.getInstance().decode("DR0DLwIkMAIaLhc="));
            }

            else
            {
                SoundManager.ToSupper();

                GameContex.isSupperMario = true;

                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.05f, 0);

                MainScene.Instance.InstanceTextScore(1000, col.transform.position);

                _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMBsaMxc1HTcFNgog"));

                jumpHeight = 1.2f;
            }

            Destroy(col.gameObject);


            GameObject effectItem = (GameObject)Instantiate(MainScene.Instance.effectAnItem, Vector3.zero, Quaternion.identity);
            Transform item = effectItem.transform;

            item.parent = this.transform;
            item.localPosition = Vector3.zero;
        }
        else if (col.gameObject.tag == EncryptManager.getInstance().decode("PAkA"))
        {

            // Sets GameContex.isShield, which Update then uses as the top priority when choosing
            // an animation.
            SoundManager.Trigger_Item();

            GameContex.isShield = true;
            MainScene.Instance.InstanceTextScore(1000, col.transform.position);

            _animator.Play(EncryptManager.getInstance().decode("HBwOMTg6GgUf"));

            Destroy(col.gameObject);

            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.05f, 0);

            // A star taken while the shield is on cancels the earlier star's timers.
            StopCoroutine(EncryptManager.getInstance().decode("PQ0CLBE1PAAGJgs0PBwOMQ=="));
            StopCoroutine(EncryptManager.getInstance().decode("PAAGJgs0PBwOMTgEAC4OLxQ1"));
            StartCoroutine(EncryptManager.getInstance().decode("PQ0CLBE1PAAGJgs0PBwOMQ=="));
            GameObject effectItem = (GameObject)Instantiate(MainScene.Instance.effectAnItem, Vector3.zero, Quaternion.identity);
            Transform item = effectItem.transform;

            item.parent = this.transform;
            item.localPosition = Vector3.zero;
        }
        else if (col.gameObject.tag == EncryptManager.getInstance().decode("LAcbAAg="))
        {
            SoundManager.KeoCo();

            // Looks up the level object by a name built from a fixed prefix plus the current level
            // number, so curLevel 3 appends "3". GameObject.Find returns null when nothing
            // matches.
            GameObject cot_co_obj = GameObject.Find(EncryptManager.getInstance().decode("IwksLCs1GQ0D") + GameContex.curLevel);
            cot_co_obj.GetComponent<CotCoControler>().LaCo_MoveDown();

            StartCoroutine(EncryptManager.getInstance().decode("PwQOOgIiOAEB"));

            // Only records the next level here; loading it is left to other code.
            GameContex.nextLevel = GameContex.curLevel + 1;

        }
        else if (col.gameObject.tag == EncryptManager.getInstance().decode("JwcOAgkEBwEb") || col.gameObject.tag == EncryptManager.getInstance().decode("LR0DLwIkKgYKLh4="))
        {
            // Contact with either enemy tag does nothing while baovePlayer is on. With a shield
            // the enemy dies; otherwise shooting is lost, and the player either shrinks or dies.
            if (!baovePlayer)
            {
                if (GameContex.isShield) // If player have shield
                {
                    col.gameObject.GetComponent<EnemyHoaController>().EnemyHoa_Die();
                }
                else
                {
                    GameContex.isShooting = false;

                    if (GameContex.isSupperMario) // if player supper mario
                    {
                        _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMAUGLQ4PBgwDJg=="));
                        GameContex.isSupperMario = false;
                        // Shrinking gives up shooting and isSupperMario, restores jumpHeight to 2,
                        // and turns on baovePlayer and shieldObj. Finish_BaoVe later switches both
                        // off.
                        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.05f, 0);
                        SoundManager.ToSmall();

                        jumpHeight = 2f;

                        baovePlayer = true;
                        shieldObj.SetActive(true);

                        StartCoroutine(EncryptManager.getInstance().decode("KQEBKhQ4MCoOLDE1"));
                    }
                    else
                    {
                        // Death by contact: the collider is switched off, the sprite is drawn at
                        // order 5, and the character controller is removed. The Rigidbody2D then
                        // becomes dynamic and is thrown up and to the right with a spin.
                        GetComponent<BoxCollider2D>().enabled = false;
                        GetComponent<tk2dSprite>().SortingOrder = 5;
                        playerDie = true;
                        Destroy(_controller);

                        GetComponent<Rigidbody2D>().isKinematic = false;
                        GetComponent<Rigidbody2D>().gravityScale = 1f;
                        GetComponent<Rigidbody2D>().AddForce(new Vector2(5f, 6f));
                        GetComponent<Rigidbody2D>().velocity = new Vector2(1f, 3f);
                        GetComponent<Rigidbody2D>().AddTorque(-26f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends the post-shrink protection one second after it starts, hiding shieldObj and clearing
    /// baovePlayer together.
    /// </summary>
    IEnumerator Finish_BaoVe()
    {
        yield return new WaitForSeconds(1f);
        shieldObj.SetActive(false);
        baovePlayer = false;
    }
    #endregion

    /// <summary>
    /// Reads input, moves the player, and then runs the foot and head linecasts, all while the
    /// player is alive. Once playerDie is true, it plays the death clip and starts a coroutine on
    /// every frame until the object changes.
    /// </summary>
    void Update()
    {
        if (!playerDie)
        {

            // Zeroing y on the ground stops gravity from building up between frames while
            // standing.
            if (_controller.isGrounded)
                _velocity.y = 0;

            if (Input.GetKey(KeyCode.RightArrow) || MainScene.Instance.isPlayerRight)
            {
                // Turning is done by flipping the sign of localScale.x. Other code reads that sign
                // as the facing direction: below zero means facing left.
                normalizedHorizontalSpeed = 0.66f;
                if (transform.localScale.x < 0f)
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

                if (_controller.isGrounded)
                {
                    // Clip priority is shield, then shooting, then isSupperMario, then small. The
                    // same order appears in all three movement branches.
                    if (GameContex.isShield)
                        _animator.Play(EncryptManager.getInstance().decode("HBwOMTgiGgY="));
                    else if (GameContex.isShooting)
                        _animator.Play(EncryptManager.getInstance().decode("DR0DLwIkMBoaLQ=="));
                    else if (GameContex.isSupperMario)
                        _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMBsaMxc1HTcdNgk="));
                    else
                        _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMAUGLQ4PHR0B"));
                }

            }
            else if (Input.GetKey(KeyCode.LeftArrow) || MainScene.Instance.isPlayerLeft)
            {
                normalizedHorizontalSpeed = -0.66f;

                if (transform.localScale.x > 0f)
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);


                if (_controller.isGrounded)
                {
                    if (GameContex.isShield)
                        _animator.Play(EncryptManager.getInstance().decode("HBwOMTgiGgY="));
                    else if (GameContex.isShooting)
                        _animator.Play(EncryptManager.getInstance().decode("DR0DLwIkMBoaLQ=="));
                    else if (GameContex.isSupperMario)
                        _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMBsaMxc1HTcdNgk="));
                    else
                        _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMAUGLQ4PHR0B"));
                }
            }
            else
            {
                // With no direction held on the ground, x velocity is cut to 0 at once, skipping
                // the damping below.
                normalizedHorizontalSpeed = 0;
                if (_controller.isGrounded)
                {
                    _velocity.x = 0;

                    if (GameContex.isShield)
                        _animator.Play(EncryptManager.getInstance().decode("HBwOMTg5CwQK"));
                    else if (GameContex.isShooting)
                        _animator.Play(EncryptManager.getInstance().decode("DR0DLwIkMAELLwI="));
                    else if (GameContex.isSupperMario)
                        _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMBsaMxc1HTcGJws1"));
                    else
                        _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMAUGLQ4PBgwDJg=="));
                }

            }

            if (isShoot)
            {
                _animator.Play(EncryptManager.getInstance().decode("DR0DLwIkMBsHLAgk"));
            }

            // we can only jump whilst grounded
            if ((_controller.isGrounded && Input.GetKeyDown(KeyCode.UpArrow)) || (_controller.isGrounded && MainScene.Instance.isPlayerJump))
            {
                // Standard jump impulse, sqrt(1.8 × jumpHeight × -gravity). Clearing isPlayerJump
                // afterwards makes one button press give one jump.
                _velocity.y = Mathf.Sqrt(1.8f * jumpHeight * -gravity);

                if (GameContex.isShield)
                    _animator.Play(EncryptManager.getInstance().decode("HBwOMTg6GgUf"));
                else if (GameContex.isShooting)
                    _animator.Play(EncryptManager.getInstance().decode("DR0DLwIkMAIaLhc="));
                else if (GameContex.isSupperMario)
                    _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMBsaMxc1HTcFNgog"));
                else
                    _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMAUGLQ4PBR0CMw=="));

                MainScene.Instance.isPlayerJump = false;
            }

            // apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
            var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
            // Lerp by deltaTime × damping: at 60 fps on the ground, each frame closes 2/60 ≈ 3.3%
            // of the gap to the target.
            _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

            // Gravity
            _velocity.y += gravity * 0.8f * Time.deltaTime;


            // drop through one way platform by pressing Down
            if (_controller.isGrounded && Input.GetKey(KeyCode.DownArrow))
            {
                // Standing y velocity is only one frame of gravity here, so tripling it makes a
                // small downward push while one-way platforms are ignored.
                _velocity.y *= 3f;
                _controller.ignoreOneWayPlatformsThisFrame = true;
            }

            // move resolves collisions and sets isGrounded and velocity for the next frame.
            _controller.move(_velocity * Time.deltaTime);

            // The camera follows only when the player is not moving left and is at or past the
            // camera's x. As a result the camera never scrolls back, and the left bound only
            // rises.
            if (normalizedHorizontalSpeed >= 0)
            {
                if (this.gameObject.transform.localPosition.x >= MainScene.Instance.cameraObj.localPosition.x)
                {
                    MainScene.Instance.cameraObj.localPosition = new Vector3(this.gameObject.transform.localPosition.x, MainScene.Instance.cameraObj.localPosition.y, -10);
                    postLeftCamera_Cache = (MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x) + 0.1f;
                }
            }

            // Clamps the player to the left bound, so they cannot walk off the screen edge behind
            // the camera.
            if (this.gameObject.transform.localPosition.x < postLeftCamera_Cache)
            {
                this.gameObject.transform.localPosition = new Vector3(postLeftCamera_Cache, this.gameObject.transform.localPosition.y, 0);
            }

            // Reading the controller's velocity back keeps the next frame's smoothing starting
            // from what actually happened, including a stop against a wall.
            _velocity = _controller.velocity;

            // Falling below the death height sets playerDie, unless a PlayerTrigger_Cong sequence
            // is running.
            if (transform.localPosition.y < postPlayer_DieY && !isTriggerMatCong)
            {
                playerDie = true;
            }


            // Check Control trigger with Ground

            for (int i = -1; i < 2; i++)
            {
                // Three vertical probes at x offsets +0.126, 0 and -0.126 (i = -1, 0, 1), each
                // running from 0.21 above to 0.438 below the player's position, test the enemy
                // layer under the feet.
                RaycastHit2D hitinfoEnemy = Physics2D.Linecast(new Vector2(transform.position.x - 0.126f * i, transform.position.y + 0.21f), new Vector2(transform.position.x - 0.126f * i, transform.position.y - 0.438f), MainScene.Instance.layerEnemy);
                Debug.DrawLine(new Vector2(transform.position.x - 0.126f * i, transform.position.y + 0.21f), new Vector2(transform.position.x - 0.126f * i, transform.position.y - 0.438f), Color.blue);

                if (hitinfoEnemy)
                {
                    if (hitinfoEnemy.collider && hitinfoEnemy.collider.transform != null)
                    {
                        // A layer-14 hit with this tag is an enemy's head area; its
                        // EnemyController lives on the parent object.
                        if (hitinfoEnemy.collider.transform.gameObject.layer == 14 && hitinfoEnemy.collider.transform.gameObject.tag == EncryptManager.getInstance().decode("Bw0OJzg1AQ0COg=="))
                        {
                            // Passes for a live enemy only while the player is airborne, and for a
                            // dead enemy at any time.
                            if (!_controller.isGrounded && !hitinfoEnemy.collider.transform.parent.GetComponent<EnemyController>().enemyDie || (hitinfoEnemy.collider.transform.parent.GetComponent<EnemyController>().enemyDie))
                            {
                                if (!GameContex.isShield && !baovePlayer)
                                {
                                    // Stomp bounce: sqrt(0.268 × jumpHeight × 25) ≈ 3.66 at
                                    // jumpHeight 2. Moving straight away lifts the player off the
                                    // head in the same frame.
                                    _velocity.y = Mathf.Sqrt(0.268f * jumpHeight * -gravity);
                                    _controller.move(_velocity * Time.deltaTime);

                                    if (!playerDie)
                                    {
                                        // EnemyDie receives true when the player faces left,
                                        // judged by the sign of localScale.x.
                                        if (transform.localScale.x < 0)
                                        {
                                            hitinfoEnemy.collider.transform.parent.GetComponent<EnemyController>().EnemyDie(true);
                                        }
                                        else
                                        {
                                            hitinfoEnemy.collider.transform.parent.GetComponent<EnemyController>().EnemyDie(false);
                                        }
                                    }

                                }
                                else
                                {
                                    if (GameContex.isShield)
                                    {
                                        // With the shield, touching the head uses the same kill
                                        // path that a brick hit from below uses.
                                        hitinfoEnemy.collider.transform.parent.GetComponent<EnemyController>().EnemyDie_TriggerHead();
                                    }

                                }
                            }

                        }
                        else if (hitinfoEnemy.collider.gameObject.layer == 11)
                        {
                            // A layer-11 hit with either of these tags is an enemy body with an
                            // EnemyController on the same object. Unlike the trigger contact, it
                            // is ignored once that enemy is dead.
                            if (hitinfoEnemy.collider.transform.gameObject.tag == EncryptManager.getInstance().decode("KgYKLh4=") || hitinfoEnemy.collider.transform.gameObject.tag == EncryptManager.getInstance().decode("KgYKLh5i"))
                            {
                                if (GameContex.isShield)
                                {
                                    hitinfoEnemy.collider.transform.gameObject.GetComponent<EnemyController>().EnemyDie_TriggerHead();
                                }

                                if (!baovePlayer && !hitinfoEnemy.collider.transform.gameObject.GetComponent<EnemyController>().enemyDie)
                                {
                                    GameContex.isShooting = false;

                                    if (GameContex.isSupperMario) // if player supper mario
                                    {
                                        _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMAUGLQ4PBgwDJg=="));
                                        SoundManager.ToSmall();
                                        GameContex.isSupperMario = false;

                                        jumpHeight = 2f;
                                        baovePlayer = true;
                                        shieldObj.SetActive(true);
                                        StartCoroutine(EncryptManager.getInstance().decode("KQEBKhQ4MCoOLDE1"));
                                    }
                                    else if (!hitinfoEnemy.collider.transform.gameObject.GetComponent<EnemyController>().enemyDie)
                                    {
                                        // Same death sequence as in OnTriggerEnter2D.
                                        playerDie = true;
                                        GetComponent<BoxCollider2D>().enabled = false;
                                        GetComponent<tk2dSprite>().SortingOrder = 5;
                                        Destroy(_controller);

                                        GetComponent<Rigidbody2D>().isKinematic = false;
                                        GetComponent<Rigidbody2D>().gravityScale = 1f;
                                        GetComponent<Rigidbody2D>().AddForce(new Vector2(5f, 6f));
                                        GetComponent<Rigidbody2D>().velocity = new Vector2(1f, 3f);
                                        GetComponent<Rigidbody2D>().AddTorque(-26f);

                                    }

                                }
                            }

                        }
                    }
                }
            }

            //check Area header player
            for (int i = -1; i < 2; i++)
            {
                // Three probes above the head: a centre one starting at 0.31, and two at x ± 0.155
                // starting at 0.2898. All end 0.11 above the player's position.
                float xLineCastChange;
                if (i == -1)
                {
                    yLineCastChange = 0.31f;
                    xLineCastChange = 0;
                }
                else
                {
                    yLineCastChange = 0.2898f;
                    if (i == 0)
                    {
                        xLineCastChange = 0.155f;
                    }
                    else
                    {
                        xLineCastChange = -0.155f;
                    }
                }

                Debug.DrawLine(new Vector3(transform.position.x + xLineCastChange, transform.position.y + yLineCastChange), new Vector3(transform.position.x + xLineCastChange, transform.position.y + 0.18f), Color.white);

                RaycastHit2D hitinfoHeader = Physics2D.Linecast(new Vector3(transform.position.x + xLineCastChange, transform.position.y + yLineCastChange), new Vector3(transform.position.x + xLineCastChange, transform.position.y + 0.11f), MainScene.Instance.mask_HeadTrigger);

                if (hitinfoHeader.collider != null)
                {
                    if (hitinfoHeader.collider.transform.gameObject.tag == EncryptManager.getInstance().decode("LRoGIAw="))
                    {

                        // Any brick hit from below disarms both double-jump paths, so a boost
                        // cannot carry the player on through the brick.
                        isOkPressX2 = false;
                        jumpX2ClickDup = false;

                        // readyHead is a shared gate: a hit closes it, and ReadyHead reopens it
                        // after 0.38 s. This keeps a brick from firing on every frame the probes
                        // still touch it.
                        if (MainScene.Instance.readyHead)
                        {
                            _velocity.x = 0; //set Speed X = 0

                            hitinfoHeader.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().TriggerHead();

                            // Things sitting on the brick are affected only while het_item is
                            // false, read after TriggerHead has run. An enemy there dies, and an
                            // item on it changes direction.
                            if (!hitinfoHeader.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().het_item)
                            {
                                if (hitinfoHeader.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().enemyOnBrick != null)
                                {
                                    hitinfoHeader.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().enemyOnBrick.GetComponent<EnemyController>().EnemyDie_TriggerHead();
                                }

                                if (hitinfoHeader.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick != null)
                                {
                                    hitinfoHeader.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick.GetComponent<Item_Nam_Controller>().Change_normalizedHorizontalSpeed();
                                }
                            }

                            MainScene.Instance.readyHead = false;
                            StartCoroutine(EncryptManager.getInstance().decode("PQ0OJx4YCgkL"));

                        }


                    }
                }
            }

        }
        else
        {
            _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMAUGLQ4PCwEK"));
            StartCoroutine(EncryptManager.getInstance().decode("PwQOOgIiKwEK"));
        }
    }

    /// <summary>
    /// Reopens the shared readyHead gate after 0.38 s; Update closes it whenever a brick above the
    /// head is hit.
    /// </summary>
    IEnumerator ReadyHead()
    {

        yield return new WaitForSeconds(0.38f);
        MainScene.Instance.readyHead = true;
    }

    /// <summary>
    /// Waits 15 seconds, starts another coroutine, and then restores the idle clip for the current
    /// form. Shooting is checked first, then isSupperMario, then small, because the shield is not
    /// considered here.
    /// </summary>
    IEnumerator RemoveShieldStar()
    {
        yield return new WaitForSeconds(15f);
        StartCoroutine(EncryptManager.getInstance().decode("PAAGJgs0PBwOMTgEAC4OLxQ1"));
        if (GameContex.isShooting)
            _animator.Play(EncryptManager.getInstance().decode("DR0DLwIkMAELLwI="));
        else if (GameContex.isSupperMario)
            _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMBsaMxc1HTcGJws1"));
        else
            _animator.Play(EncryptManager.getInstance().decode("HwQOOgIiMAUGLQ4PBgwDJg=="));

    }

    /// <summary>
    /// Clears GameContex.isShield one second after being started.
    /// </summary>
    IEnumerator ShieldStar_ToFalse()
    {
        yield return new WaitForSeconds(1f);
        GameContex.isShield = false;
    }



    #region Control Arrow, set position
    /// <summary>
    /// The down handlers do nothing while isStopClick is set, so input is frozen during scripted
    /// sequences. The up handlers always clear their flags, so a release is never lost.
    /// </summary>
    public void Btn_PlayerLeftDown()
    {
        if (!MainScene.Instance.isStopClick)
        {
            MainScene.Instance.isPlayerLeft = true;
            SoundManager.PlayClickButton();
        }
    }

    public void Btn_PlayerLeftUp()
    {
        MainScene.Instance.isPlayerLeft = false;
    }

    public void Btn_PlayerRightDown()
    {
        if (!MainScene.Instance.isStopClick)
        {
            SoundManager.PlayClickButton();
            MainScene.Instance.isPlayerRight = true;
        }
    }

    public void Btn_PlayerRightUp()
    {
        MainScene.Instance.isPlayerRight = false;
    }

    /// <summary>
    /// Works only when matCongTrigger has been set. The MatCongController's isDoc flag is checked
    /// before isNgang; the chosen sequence starts, the level number comes from numLevelNext, and
    /// further input is frozen.
    /// </summary>
    public void Btn_PlayerDownDown()
    {
        if (!MainScene.Instance.isStopClick)
        {

            if (matCongTrigger != null)
            {
                SoundManager.PlayClickButton();
                if (matCongTrigger.GetComponent<MatCongController>().isDoc)
                {
                    PlayerTrigger_CongDoc();

                    GameContex.nextLevel = matCongTrigger.GetComponent<MatCongController>().numLevelNext;
                    MainScene.Instance.isStopClick = true;
                }
                else if (matCongTrigger.GetComponent<MatCongController>().isNgang)
                {
                    PlayerTrigger_CongNgang();

                    GameContex.nextLevel = matCongTrigger.GetComponent<MatCongController>().numLevelNext;

                    MainScene.Instance.isStopClick = true;
                }


            }
        }
    }

    public void Btn_PlayerDownUp()
    {
    }

    /// <summary>
    /// Double tap: the first grounded press arms jumpX2ClickDup, which ReadyJumpX2Again disarms
    /// after 0.268 s. A second press inside that window sets y to sqrt(2.1383998 × 25) ≈ 7.31, less
    /// one frame of gravity. The armed check runs before the grounded check, so one press cannot
    /// both arm and fire it.
    /// </summary>
    public void Btn_PlayerJumpDown()
    {
        if (!MainScene.Instance.isStopClick)
        {
            if (jumpX2ClickDup)
            {
                _velocity.y = Mathf.Sqrt(2.1383998f * -gravity);
                _velocity.y += gravity * 0.8f * Time.deltaTime;
                isPlayerJumpX2 = true;
                isOkPressX2 = false;
                SoundManager.BigJump();
                jumpX2ClickDup = false;
            }

            if (_controller.isGrounded)
            {
                isOkPressX2 = true;
                jumpX2ClickDup = true;
                StartCoroutine(EncryptManager.getInstance().decode("PQ0OJx4aGgUfG1URCAkGLQ=="));
                SoundManager.Jump();
            }

            // Every press outside a freeze requests a jump; Update acts on it only while grounded.
            MainScene.Instance.isPlayerJump = true;
        }
    }

    /// <summary>
    /// Closes the double-tap window 0.268 s after a grounded jump press.
    /// </summary>
    IEnumerator ReadyJumpX2Again()
    {
        yield return new WaitForSeconds(0.268f);
        jumpX2ClickDup = false;
    }

    /// <summary>
    /// Long-press boost: the counter runs up on every onPressed call, even while input is frozen.
    /// On exactly the twelfth call, if still armed and not yet boosted, y becomes sqrt(2.0484 × 25)
    /// ≈ 7.16, less one frame of gravity.
    /// </summary>
    public void Btn_PlayerJumpPress()
    {
        timePressJump++;

        if (!MainScene.Instance.isStopClick)
        {
            if (timePressJump == 12 && !isPlayerJumpX2 && isOkPressX2)
            {
                _velocity.y = Mathf.Sqrt(2.0484f * -gravity);
                _velocity.y += gravity * 0.8f * Time.deltaTime;
                isPlayerJumpX2 = true;
                isOkPressX2 = false;
                SoundManager.BigJump();
            }
        }

    }

    /// <summary>
    /// Clears the boost state and the counter, so the next hold starts counting again from zero.
    /// </summary>
    public void Btn_PlayerJumptUp()
    {
        isOkPressX2 = false;
        MainScene.Instance.isPlayerJump = false;
        isPlayerJumpX2 = false;
        timePressJump = 0;
    }

    /// <summary>
    /// Fires only with GameContex.isShooting and the cooldown open. The bullet starts 0.2 ahead and
    /// 0.16 below the player, and its speed sign, ±0.68, follows the facing.
    /// </summary>
    public void Btn_PlayerShootDown()
    {
        if (!MainScene.Instance.isStopClick)
        {
            if (GameContex.isShooting && readyShootAgain)
            {
                //Instance bullet
                GameObject bullet = (GameObject)Instantiate(bullet_Obj, Vector3.zero, Quaternion.identity);
                Transform bullet_transform = bullet.transform;
                SoundManager.PlayerShoot();

                isShoot = true;

                if (transform.localScale.x < 0)
                {
                    bullet.GetComponent<BulletPlayer_Controller>().normalizedHorizontalSpeed = -0.68f;
                    bullet_transform.localPosition = new Vector3(transform.localPosition.x - 0.2f, transform.localPosition.y - 0.16f, 0);
                }
                else
                {
                    bullet.GetComponent<BulletPlayer_Controller>().normalizedHorizontalSpeed = 0.68f;
                    bullet_transform.localPosition = new Vector3(transform.localPosition.x + 0.2f, transform.localPosition.y - 0.16f, 0);

                }

                // localPosition is set while the bullet has no parent, so it acts as a world
                // position. Assigning the parent afterwards keeps that world position.
                bullet_transform.parent = MainScene.Instance.Ins_Obj_Parent.transform;

                readyShootAgain = false;
                StartCoroutine(EncryptManager.getInstance().decode("PQ0OJx4DBwcANyY3DgEB"));
            }
        }
    }

    public void Btn_PlayerShootUp()
    {
        isShoot = false;
    }

    /// <summary>
    /// Reopens shooting 0.268 s after a shot.
    /// </summary>
    IEnumerator ReadyShootAgain()
    {
        yield return new WaitForSeconds(0.268f);
        readyShootAgain = true;
    }
    /// <summary>
    /// Only the first start does anything: the isStopClick check lets one run through and freezes
    /// input before the wait. A life is lost and every power flag is cleared; if lives drop below
    /// 0, level, coins and score are reset and lives set to 6. After 1.6 s a scene is loaded.
    /// </summary>
    IEnumerator PlayerDie()
    {
        if (!MainScene.Instance.isStopClick)
        {
            MainScene.Instance.isStopClick = true;

            StartCoroutine(EncryptManager.getInstance().decode("PAAANCU5CCoOLQk1HSkLLgg0"));

            GameContex.numLifes--;
            GameContex.isSupperMario = false;
            GameContex.isShooting = false;
            GameContex.isShield = false;
            Debug.LogError(EncryptManager.getInstance().decode("KAkCJiQ/ARwKO0k+GgUjKgE1HEg=") + GameContex.numLifes);
            if (GameContex.numLifes < 0)
            {
                SoundManager.GameOver();

                GameContex.curLevel = 1;
                GameContex.numCoin = 0;
                GameContex.numScore = 0;
                GameContex.numLifes = 6;
            }
            else
            {
                SoundManager.PlayerDie();
            }



            yield return new WaitForSeconds(1.6f);

            Application.LoadLevel(EncryptManager.getInstance().decode("PQ0OJx4="));
        }
    }

    /// <summary>
    /// After 0.6 s, shows the big banner, but only if MainScene.Instance.numTime is 180 or less.
    /// </summary>
    IEnumerator ShowBigBannerAdmod()
    {
        yield return new WaitForSeconds(0.6f);
        if (MainScene.Instance.numTime < 181)
        {
            ShowAdmob.Instance.ShowBigBanner();
        }

    }

    /// <summary>
    /// Freezes input and shows the win effect at once, then after 1.6 s shows the win popup and
    /// hides the movement buttons.
    /// </summary>
    IEnumerator PlayerWin()
    {
        MainScene.Instance.isStopClick = true;
        MainScene.Instance.effectWinObj.SetActive(true);


        yield return new WaitForSeconds(1.6f);
        MainScene.Instance.popupWin.SetActive(true);
        MainScene.Instance.moveButton_Parent.SetActive(false);
    }
    #endregion


    #region Scrip trigger mat cong
    /// <summary>
    /// Hands the body to physics, the same way death does, but draws it at sorting order 0 and sets
    /// isTriggerMatCong so the fall check ignores it. It then starts two coroutines by name.
    /// </summary>
    public void PlayerTrigger_CongNgang()
    {
        isTriggerMatCong = true;

        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<tk2dSprite>().SortingOrder = 0;
        Destroy(_controller);

        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<Rigidbody2D>().gravityScale = 1f;

        StartCoroutine(EncryptManager.getInstance().decode("PwQOOgIiMCUANQITAAYIDQAxAQ8="));

        StartCoroutine(EncryptManager.getInstance().decode("PwQOOgIiOAEB"));
    }

    /// <summary>
    /// Moves the player right 0.022 per step until 1 unit is covered, which takes 46 steps. Each
    /// step waits at least one frame, so the sequence takes at least 46 frames.
    /// </summary>
    IEnumerator Player_MoveCongNgang()
    {
        float posAdd = 0.022f;
        float posAddMax = this.transform.localPosition.x + 1f;

        while (true)
        {
            yield return new WaitForSeconds(0.008f);

            this.transform.localPosition = new Vector3(this.transform.localPosition.x + posAdd, this.transform.localPosition.y, 0);

            if (this.transform.localPosition.x >= posAddMax)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same handover as PlayerTrigger_CongNgang, but the coroutine it starts by name differs.
    /// </summary>
    public void PlayerTrigger_CongDoc()
    {
        isTriggerMatCong = true;

        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<tk2dSprite>().SortingOrder = 0;
        Destroy(_controller);

        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<Rigidbody2D>().gravityScale = 1f;

        StartCoroutine(EncryptManager.getInstance().decode("PwQOOgIiMCUANQITAAYIBwgz"));

        StartCoroutine(EncryptManager.getInstance().decode("PwQOOgIiOAEB"));
    }

    /// <summary>
    /// Moves the player down 0.022 per step until 1 unit below the start, in 46 steps. The
    /// Rigidbody2D's gravity acts during this as well.
    /// </summary>
    IEnumerator Player_MoveCongDoc()
    {
        float posAdd = 0.022f;
        float posAddMax = this.transform.localPosition.y - 1f;


        while (true)
        {

            yield return new WaitForSeconds(0.008f);

            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - posAdd, 0);

            if (this.transform.localPosition.y <= posAddMax)
            {
                break;
            }
        }
    }
    #endregion
}
