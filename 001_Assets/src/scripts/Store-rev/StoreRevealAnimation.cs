using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class StoreRevealAnimation : UIContainer
{
    /// <summary>
    /// Starts as an empty callback so dispose can call it even if addDisposeFunction was never
    /// used. addDisposeFunction replaces it rather than adding to it, so only the last callback
    /// given runs.
    /// </summary>
    private ICallable m_disposeFunc = new ActionCallback(() =>
    {
    });
    private UIPageTable m_particleTable;
    private UIContainer m_cardLayer;
    /// <summary>
    /// Layout template read in fromJSON. showNextCard builds each revealed card view from it.
    /// </summary>
    private Hashtable m_cardHash;
    /// <summary>
    /// Layout template for the energy, boost and clock tiles. Its first child must be a UIImage and
    /// its second a UILabel, because the show methods cast the children by index.
    /// </summary>
    private Hashtable m_otherHash;
    /// <summary>
    /// Every tile revealed so far, in reveal order. sortBottom and sortFinalRows derive their
    /// spacing from its length, and the final layout uses each tile's index to pick its row and
    /// column.
    /// </summary>
    private Array m_bottomCards;
    private UIImage m_cardBack;
    private UISpinner m_spinner;
    private UISprite m_sprite;
    /// <summary>
    /// Cards still to reveal. showNextCard shifts one off the front each round, so the length
    /// counts down to zero and that ends the card phase.
    /// </summary>
    private Array m_array;
    private UICardV2 m_uiCard;
    private GameMain m_game;
    /// <summary>
    /// Parsed timing values keyed by name. Every read in startShine and drawParticles calls
    /// ToString on the entry, so a key missing from the JSON yields null and throws at that read.
    /// </summary>
    private Hashtable m_timingData;
    private bool m_hasBoosts;
    private int m_boostNum;
    private bool m_hasClocks;
    private int m_clockNum;
    private int m_renaming;
    /// <summary>
    /// Held as a boxed bool and read through RuntimeServices.ToBool. showNextReward sets it to
    /// false before showing the energy tile, so that tile appears only once.
    /// </summary>
    private object m_hasEnergyUnlock;
    private int m_energyNum;
    private bool m_disposed;

    public StoreRevealAnimation(GameMain p_game)
        : base(true)
    {
        this.m_game = p_game;
        this.parseFile("UIData/StoreRevealAnimation");
        this._setupLocal();
    }

    private void _setupLocal()
    {
        // Shifts the container right by the fixed offset divided by the screen factor. It runs
        // after parseFile, so it moves the layout that has already been loaded.
        this.x = this.x + UIElement.s_fixedX / UIElement.s_screenXFactor;
        // Loads the timing table from a TextAsset in Resources and decodes it as JSON.
        object obj = MiniJSON.MiniJSON.jsonDecode(((Resources.Load("MockData/storeAnimateTiming") as TextAsset)).text);
        // Uses the decoded value directly when it is a Hashtable and otherwise lets the Boo
        // runtime coerce it.
        this.m_timingData = !(obj is Hashtable) ? (Hashtable)RuntimeServices.Coerce(obj, typeof(Hashtable)) : (Hashtable)obj;
        UIButton uiButton = this.getView("darkener") as UIButton;
        // Clicking the darkener ends the reveal through dispose at any point in the loop.
        uiButton.addClickCallback((ICallable)new ActionCallback(((StoreRevealAnimation)this).dispose));
        this.m_cardBack = this.getView("cardBack") as UIImage;
        this.m_cardLayer = this.getView("cardLayer") as UIContainer;
        this.m_particleTable = this.getView("particles") as UIPageTable;
        // Six entries make the table call drawParticles for indexes 0 to 5. The layout therefore
        // needs views particle.0 to particle.5, and the timing data needs keys particle0Delay to
        // particle5Delay.
        this.m_particleTable.data = (Array)new int[6]
        {
            1,
            1,
            1,
            1,
            1,
            1
        };
        this.m_particleTable.callback = (object)new CallableAction(drawParticles);
        this.m_bottomCards = new Array();
        this.m_spinner = this.getView("spinner") as UISpinner;
        UISprite uiSprite = this.getView("explosion") as UISprite;
        // The explosion sprite stays stopped and hidden until playSprite, which startShine
        // schedules for the moment the burst peaks.
        uiSprite.stop();
        uiSprite.loop = false;
        uiSprite.visible = false;
        this.m_sprite = uiSprite;
        ((User)m_game.user).deck.collectDoubles(true);
    }

    public override void fromJSON(Hashtable p_obj, bool p_isChild)
    {
        // Keeps the raw card and tile templates from the layout JSON. The as casts leave a field
        // null when its entry is absent or is not a Hashtable.
        base.fromJSON(p_obj, p_isChild);
        this.m_cardHash = p_obj[(object)"cardHash"] as Hashtable;
        this.m_otherHash = p_obj[(object)"otherHash"] as Hashtable;
    }

    /// <summary>
    /// The count shown is the gain over what the user already holds: passing 5 boosts while the
    /// user has 3 gives m_boostNum 2. A gain of zero or less leaves the old count in place. The
    /// flags set inside the ifs are then overwritten by the p_has arguments, so whether a tile
    /// appears depends only on those arguments. Clocks work the same way against clockResets.
    /// </summary>
    public virtual void startAnimation(Array p_array, int p_boosts, int p_clocks, int p_energyUnlock, bool p_hasBoosts, bool p_hasClocks, bool p_hasEnergyUnlock)
    {
        StoreRevealAnimation storeRevealAnimation = this;
        this.m_array = p_array;
        int boostGain = p_boosts - ((User)this.m_game.user).boosts;
        if (boostGain > 0)
        {
            this.m_hasBoosts = true;
            this.m_boostNum = boostGain;
        }
        int clockGain = p_clocks - ((User)this.m_game.user).clockResets;
        if (clockGain > 0)
        {
            this.m_hasClocks = true;
            this.m_clockNum = clockGain;
        }
        this.m_energyNum = p_energyUnlock;
        this.m_hasBoosts = p_hasBoosts;
        this.m_hasClocks = p_hasClocks;
        this.m_hasEnergyUnlock = (object)p_hasEnergyUnlock;
        storeRevealAnimation.startShineSequence();
    }

    /// <summary>
    /// Same as the first overload but without clocks. m_hasClocks and m_clockNum keep their current
    /// values, which are false and zero on a new instance.
    /// </summary>
    public virtual void startAnimation(Array p_array, int p_boosts, int p_energyUnlock, bool p_hasBoosts, bool p_hasEnergyUnlock)
    {
        StoreRevealAnimation storeRevealAnimation = this;
        this.m_array = p_array;
        int boostGain = p_boosts - ((User)this.m_game.user).boosts;
        if (boostGain > 0)
        {
            this.m_hasBoosts = true;
            this.m_boostNum = boostGain;
        }
        this.m_energyNum = p_energyUnlock;
        this.m_hasBoosts = p_hasBoosts;
        this.m_hasEnergyUnlock = (object)p_hasEnergyUnlock;
        storeRevealAnimation.startShineSequence();
    }

    /// <summary>
    /// Sets the same fields in the same way as the first overload.
    /// </summary>
    public virtual void startAnimation(Array p_array, int p_renamings, int p_boosts, int p_clocks, int p_energyUnlock, bool p_hasBoosts, bool p_hasClocks, bool p_hasEnergyUnlock)
    {
        StoreRevealAnimation storeRevealAnimation = this;
        this.m_array = p_array;
        int boostGain = p_boosts - ((User)this.m_game.user).boosts;
        if (boostGain > 0)
        {
            this.m_hasBoosts = true;
            this.m_boostNum = boostGain;
        }
        int clockGain = p_clocks - ((User)this.m_game.user).clockResets;
        if (clockGain > 0)
        {
            this.m_hasClocks = true;
            this.m_clockNum = clockGain;
        }
        this.m_energyNum = p_energyUnlock;
        this.m_hasBoosts = p_hasBoosts;
        this.m_hasClocks = p_hasClocks;
        this.m_hasEnergyUnlock = (object)p_hasEnergyUnlock;
        storeRevealAnimation.startShineSequence();
    }

    private void startShineSequence()
    {
        // With nothing left to reveal, hides the card back and goes straight to showNextReward,
        // which ends in sortFinalRows. Because sortBottom calls back in here, this branch also
        // closes the loop after the last reward. When no tile was ever added, sortFinalRows
        // returns at once.
        if (!this.m_hasBoosts && !this.m_hasClocks && !RuntimeServices.ToBool(this.m_hasEnergyUnlock) && (RuntimeServices.EqualityOperator((object)null, (object)this.m_array) || this.m_array.length == 0))
        {
            this.m_cardBack.visible = false;
            this.showNextReward();
        }
        else
        {
            // The table's callback was set to drawParticles in _setupLocal, so each entry's
            // particle is positioned and tweened here.
            this.m_particleTable.draw();
            float num = this.startShine();
            // The next reward appears before the shine ends. For example, with spinnerStartDelay
            // 0.2 and spinnerAnimateTime 0.8, startShine returns 1.0, and showNextReward is called
            // after a 0.85 delay on a 0.01 tween with no targets.
            this.tweenTo(0.01f, num * 0.85f, (Array)new object[0], (ICallable)new ActionCallback(showNextReward), 0);
        }
    }

    private void showNextReward()
    {
        // All cards are revealed before any extra tile is shown.
        if (RuntimeServices.EqualityOperator((object)null, (object)this.m_array) || this.m_array.length <= 0)
        {
            // Hides the card back only when no extra tile is still pending.
            if (!this.m_hasBoosts && !this.m_hasClocks && !RuntimeServices.ToBool(this.m_hasEnergyUnlock))
                this.m_cardBack.visible = false;
            // Extra tiles come in a fixed order: energy, then boosts, then clocks. Each flag is
            // cleared before its tile is shown, so the next round moves on to the next kind.
            if (RuntimeServices.ToBool(this.m_hasEnergyUnlock))
            {
                this.m_hasEnergyUnlock = (object)false;
                this.showEnergy();
            }
            else if (this.m_hasBoosts)
            {
                this.m_hasBoosts = false;
                this.showBoosts();
            }
            else if (this.m_hasClocks)
            {
                this.m_hasClocks = false;
                this.showClocks();
            }
            else
                this.sortFinalRows();
        }
        else
            this.showNextCard();
    }

    private void playSprite()
    {
        // Called by startShine through a delayed empty tween, so the explosion shows when the
        // burst reaches its end scale.
        this.m_sprite.visible = true;
        this.m_sprite.play();
        this.m_sprite.loop = (object)false;
    }

    private void showBoosts()
    {
        // The tile is wrapped in a UIRotateContainer placed and sized exactly over the card back,
        // so it appears where the card back is before sortBottom tweens it down.
        UIRotateContainer uiRotateContainer = new UIRotateContainer();
        UIImage uiImage = new UIImage();
        uiImage.fromJSON(this.m_otherHash, true);
        ((UIContainer)uiRotateContainer).addElement((UIElement)uiImage);
        ((UIContainer)uiRotateContainer).x = this.m_cardBack.x;
        ((UIContainer)uiRotateContainer).y = this.m_cardBack.y;
        ((UIElement)uiRotateContainer).width = this.m_cardBack.width;
        ((UIElement)uiRotateContainer).height = this.m_cardBack.height;
        // Pushed before sortBottom runs, so the new tile is counted in the spacing.
        this.m_bottomCards.push((object)uiRotateContainer);
        this.m_cardLayer.addElementFront((UIElement)uiRotateContainer);
        UIImage uiImage1 = ((UIContainer)uiImage).getChildAt(0) as UIImage;
        uiImage1.image = (object)"Store/Store_Icon_Boost_Medium";
        UILabel uiLabel = ((UIContainer)uiImage).getChildAt(1) as UILabel;
        // The label reads "+" followed by the count, for example "+2" for two boosts gained.
        uiLabel.text = RuntimeServices.op_Addition("+", (object)this.m_boostNum);
        ActionCallback bvVar = new ActionCallback(sortBottom);
        // An empty 0.75 tween with sortBottom as its callback acts as a timer that holds the tile
        // in view before the layout moves it.
        this.tweenTo(0.75f, 0.0f, (Array)new object[0], (ICallable)bvVar, 0);
    }

    private void showClocks()
    {
        // Builds the same kind of tile as showBoosts, with the clock icon and m_clockNum as the
        // count.
        UIRotateContainer uiRotateContainer = new UIRotateContainer();
        UIImage uiImage = new UIImage();
        uiImage.fromJSON(this.m_otherHash, true);
        ((UIContainer)uiRotateContainer).addElement((UIElement)uiImage);
        ((UIContainer)uiRotateContainer).x = this.m_cardBack.x;
        ((UIContainer)uiRotateContainer).y = this.m_cardBack.y;
        ((UIElement)uiRotateContainer).width = this.m_cardBack.width;
        ((UIElement)uiRotateContainer).height = this.m_cardBack.height;
        this.m_bottomCards.push((object)uiRotateContainer);
        this.m_cardLayer.addElementFront((UIElement)uiRotateContainer);
        UIImage uiImage1 = (UIImage)((UIContainer)uiImage).getChildAt(0);
        uiImage1.image = (object)"Store/Store_Icon_ClockReset_Small";
        UILabel uiLabel = ((UIContainer)uiImage).getChildAt(1) as UILabel;
        uiLabel.text = RuntimeServices.op_Addition("+", (object)this.m_clockNum);
        ActionCallback bvVar = new ActionCallback(sortBottom);
        this.tweenTo(0.75f, 0.0f, (Array)new object[0], (ICallable)bvVar, 0);
    }

    private void showEnergy()
    {
        // Builds the same kind of tile as showBoosts, with the energy icon and m_energyNum as the
        // count.
        UIRotateContainer uiRotateContainer = new UIRotateContainer();
        UIImage uiImage = new UIImage();
        uiImage.fromJSON(this.m_otherHash, true);
        ((UIContainer)uiRotateContainer).addElement((UIElement)uiImage);
        ((UIContainer)uiRotateContainer).x = this.m_cardBack.x;
        ((UIContainer)uiRotateContainer).y = this.m_cardBack.y;
        ((UIElement)uiRotateContainer).width = this.m_cardBack.width;
        ((UIElement)uiRotateContainer).height = this.m_cardBack.height;
        this.m_bottomCards.push((object)uiRotateContainer);
        this.m_cardLayer.addElementFront((UIElement)uiRotateContainer);
        UIImage uiImage1 = (UIImage)((UIContainer)uiImage).getChildAt(0);
        uiImage1.image = (object)"Store/Store_Icon_AddEnergy";
        UILabel uiLabel = ((UIContainer)uiImage).getChildAt(1) as UILabel;
        uiLabel.text = RuntimeServices.op_Addition("+", (object)this.m_energyNum);
        ActionCallback bvVar = new ActionCallback(sortBottom);
        this.tweenTo(0.75f, 0.0f, (Array)new object[0], (ICallable)bvVar, 0);
    }

    private void showNextCard()
    {
        // Shift removes the first entry, which shrinks m_array toward the empty state that ends
        // the card phase. The as cast gives null for an entry that is not a Card.
        Card card = this.m_array.Shift() as Card;
        UIRotateContainer uiRotateContainer = new UIRotateContainer();
        // m_uiCard holds only the most recently revealed card view. Earlier views are reached
        // through m_bottomCards.
        this.m_uiCard = new UICardV2();
        this.m_bottomCards.push((object)uiRotateContainer);
        this.m_cardLayer.addElementFront((UIElement)uiRotateContainer);
        this.m_uiCard.fromJSON(this.m_cardHash, true);
        ((UIContainer)uiRotateContainer).addElement((UIElement)this.m_uiCard);
        ((UIContainer)uiRotateContainer).x = this.m_cardBack.x;
        ((UIContainer)uiRotateContainer).y = this.m_cardBack.y;
        ((UIElement)uiRotateContainer).width = this.m_cardBack.width;
        ((UIElement)uiRotateContainer).height = this.m_cardBack.height;
        this.m_uiCard.assignCard(card);
        // Clicking any revealed card also ends the reveal through dispose.
        this.m_uiCard.addClickCallback((ICallable)new ActionCallback(((StoreRevealAnimation)this).dispose));
        ActionCallback bvVar = new ActionCallback(sortBottom);
        this.tweenTo(0.75f, 0.0f, (Array)new object[0], (ICallable)bvVar, 0);
    }

    private void sortBottom()
    {
        StoreRevealAnimation storeRevealAnimation = this;
        // With no tiles it returns without calling startShineSequence, so the loop does not
        // continue from here.
        if (RuntimeServices.EqualityOperator((object)null, (object)this.m_bottomCards) || this.m_bottomCards.length == 0)
            return;
        // Checks only the boost and clock flags when deciding whether to hide the card back after
        // the cards run out.
        if (RuntimeServices.EqualityOperator((object)null, (object)this.m_array) || this.m_array.length == 0)
            if (!this.m_hasBoosts && !this.m_hasClocks)
                this.m_cardBack.visible = false;
        int length = this.m_bottomCards.length;
        float cardScale = 0.35f;
        // Divides the width into length + 1 gaps. For example, 3 tiles on a simulatedWidth of 900
        // give a spacing of 225 and centres at 225, 450 and 675.
        float spacing = this.simulatedWidth * 1f / ((length + 1) * 1f);
        for (int index = 0; index < this.m_bottomCards.length; ++index)
        {
            UIRotateContainer bottomCard = this.m_bottomCards[index] as UIRotateContainer;
            // Subtracting half the tile width turns the centre into the left edge that the X tween
            // targets.
            float targetX = spacing * (index + 1) - bottomCard.width * 0.5f;
            // Places each tile so its top sits 0.7 of its height above the bottom of the screen (1
            // - 0.35 + 0.05), leaving the tile partly off screen at full size.
            float targetY = UIElement.simulatedScreenHeight - bottomCard.height * (1 - cardScale + 0.05f);
            UIRotateContainer uiRotateContainer = bottomCard;
            float time = 0.75f;
            float delay = 0.0f;
            Hash[] args = new Hash[3]
            {
                new Hash()
                {
                    {
                        (object)"target",
                        (object)TargetVar.X
                    },
                    {
                        (object)"value",
                        (object)targetX
                    }
                },
                new Hash()
                {
                    {
                        (object)"target",
                        (object)TargetVar.Y
                    },
                    {
                        (object)"value",
                        (object)targetY
                    }
                },
                new Hash()
                {
                    {
                        (object)"target",
                        (object)TargetVar.scale
                    },
                    {
                        (object)"value",
                        (object)cardScale
                    }
                }
            };
            // Every tile is re-tweened, not just the new one, so earlier tiles slide over to make
            // room as the count grows.
            uiRotateContainer.tweenTo(time, delay, (Array)args, (ICallable)null, 2);
        }
        // The next round starts at once while these layout tweens are still running.
        storeRevealAnimation.startShineSequence();
    }

    private void sortFinalRows()
    {
        if (RuntimeServices.EqualityOperator((object)null, (object)this.m_bottomCards) || this.m_bottomCards.length == 0)
            return;
        int perRow = 5;
        // Row count examples: 7 tiles give 7 / 5 + 1 = 2, and the remainder 2 makes it 3. Ten
        // tiles give 3 with no remainder. Five tiles give 2.
        int rows = this.m_bottomCards.length / perRow + 1;
        if (this.m_bottomCards.length % perRow > 0)
            ++rows;
        for (int index = 0; index < this.m_bottomCards.length; ++index)
        {
            UIRotateContainer bottomCard = this.m_bottomCards[index] as UIRotateContainer;
            int row = index / perRow + 1;
            // Number of tiles in this tile's row. For 7 tiles, index 6 lands in row 2 with min(5,
            // 7 - 5) = 2 tiles, so the column spacing is a third of the width and its column (6 %
            // 5 + 1 = 2) is centred at two thirds of the width.
            int inRow = Mathf.Min(perRow, this.m_bottomCards.length - (row - 1) * perRow);
            // Scales every tile so rows fit the screen height. With 3 rows, a simulated height of
            // 900 and a card back 300 high, the scale is 900 / 4.35 / 300, about 0.69.
            float targetScale = UIElement.simulatedScreenHeight * 1f / (rows * 1.45f) / this.m_cardBack.height;
            float columnSpacing = this.simulatedWidth * 1f / ((inRow + 1) * 1f);
            float rowSpacing = UIElement.simulatedScreenHeight * 1f / (rows * 1f);
            float targetX = columnSpacing * (index % perRow + 1) - bottomCard.width * 0.5f;
            // Rows are spaced at height / rows, so with 3 rows the row-2 tile is centred at two
            // thirds of the height, less half its own height.
            float targetY = rowSpacing * row - bottomCard.height * 0.5f;
            UIRotateContainer uiRotateContainer = bottomCard;
            float time = 0.75f;
            float delay = 0.0f;
            Hash[] args = new Hash[3]
            {
                new Hash()
                {
                    {
                        (object)"target",
                        (object)TargetVar.X
                    },
                    {
                        (object)"value",
                        (object)targetX
                    }
                },
                new Hash()
                {
                    {
                        (object)"target",
                        (object)TargetVar.Y
                    },
                    {
                        (object)"value",
                        (object)targetY
                    }
                },
                new Hash()
                {
                    {
                        (object)"target",
                        (object)TargetVar.scale
                    },
                    {
                        (object)"value",
                        (object)targetScale
                    }
                }
            };
            uiRotateContainer.tweenTo(time, delay, (Array)args, (ICallable)null, 2);
        }
    }

    private float startShine()
    {
        Hashtable hashtable = this.m_timingData;
        // All fourteen values are read as strings from the timing table and parsed to floats.
        float spinnerStartScale = UnityBuiltins.parseFloat(hashtable[(object)"spinnerStartScale"].ToString());
        float spinnerStartAlpha = UnityBuiltins.parseFloat(hashtable[(object)"spinnerStartAlpha"].ToString());
        float spinnerStartDelay = UnityBuiltins.parseFloat(hashtable[(object)"spinnerStartDelay"].ToString());
        float spinnerEndScale = UnityBuiltins.parseFloat(hashtable[(object)"spinnerEndScale"].ToString());
        float spinnerEndAlpha = UnityBuiltins.parseFloat(hashtable[(object)"spinnerEndAlpha"].ToString());
        float spinnerAnimateTime = UnityBuiltins.parseFloat(hashtable[(object)"spinnerAnimateTime"].ToString());
        float spinnerDownTime = UnityBuiltins.parseFloat(hashtable[(object)"spinnerDownTime"].ToString());
        float burstStartAlpha = UnityBuiltins.parseFloat(hashtable[(object)"burstStartAlpha"].ToString());
        float burstStartScale = UnityBuiltins.parseFloat(hashtable[(object)"burstStartScale"].ToString());
        float burstStartDelay = UnityBuiltins.parseFloat(hashtable[(object)"burstStartDelay"].ToString());
        float burstEndAlpha = UnityBuiltins.parseFloat(hashtable[(object)"burstEndAlpha"].ToString());
        float burstEndScale = UnityBuiltins.parseFloat(hashtable[(object)"burstEndScale"].ToString());
        float burstAnimateTime = UnityBuiltins.parseFloat(hashtable[(object)"burstAnimateTime"].ToString());
        float burstDownTime = UnityBuiltins.parseFloat(hashtable[(object)"burstDownTime"].ToString());
        UISpinner spinner = this.m_spinner;
        ((UIContainer)spinner).wipeTweens();
        spinner.scale = spinnerStartScale;
        ((UIContainer)spinner).alpha = spinnerStartAlpha;
        UISpinner uiSpinner1 = spinner;
        float time1 = spinnerAnimateTime;
        float delay1 = spinnerStartDelay;
        Hash[] args1 = new Hash[2]
        {
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.scale
                },
                {
                    (object)"value",
                    (object)spinnerEndScale
                }
            },
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.alpha
                },
                {
                    (object)"value",
                    (object)spinnerEndAlpha
                }
            }
        };
        // First segment: the spinner grows and fades to its end scale and alpha, starting after
        // spinnerStartDelay and lasting spinnerAnimateTime.
        uiSpinner1.tweenTo(time1, delay1, (Array)args1, (ICallable)null, 0);
        // Between the two queued tweens the spinner is set to its end values. After both are
        // queued it is set back to its start values, so it shows its start state until the first
        // tween begins.
        spinner.scale = spinnerEndScale;
        ((UIContainer)spinner).alpha = spinnerEndAlpha;
        UISpinner uiSpinner2 = spinner;
        float time2 = spinnerDownTime;
        // The shrink segment starts exactly when the growth ends and runs down to scale 0.05 and
        // alpha 0.01 over spinnerDownTime.
        float delay2 = spinnerStartDelay + spinnerAnimateTime;
        Hash[] args2 = new Hash[2]
        {
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.scale
                },
                {
                    (object)"value",
                    (object)0.05f
                }
            },
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.alpha
                },
                {
                    (object)"value",
                    (object)0.01f
                }
            }
        };
        uiSpinner2.tweenTo(time2, delay2, (Array)args2, (ICallable)null, 2);
        spinner.scale = spinnerStartScale;
        ((UIContainer)spinner).alpha = spinnerStartAlpha;
        // The burst rotator follows the same grow-then-shrink pattern as the spinner, using the
        // burst timing keys.
        UIRotateContainer uiRotateContainer1 = this.getView("burstRotator") as UIRotateContainer;
        ((UIContainer)uiRotateContainer1).wipeTweens();
        ((UIContainer)uiRotateContainer1).alpha = burstStartAlpha;
        uiRotateContainer1.scale = burstStartScale;
        UIRotateContainer uiRotateContainer2 = uiRotateContainer1;
        float time3 = burstAnimateTime;
        float delay3 = burstStartDelay;
        Hash[] args3 = new Hash[2]
        {
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.scale
                },
                {
                    (object)"value",
                    (object)burstEndScale
                }
            },
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.alpha
                },
                {
                    (object)"value",
                    (object)burstEndAlpha
                }
            }
        };
        ((UIContainer)uiRotateContainer2).tweenTo(time3, delay3, (Array)args3, (ICallable)null, 0);
        uiRotateContainer1.scale = burstEndScale;
        ((UIContainer)uiRotateContainer1).alpha = burstEndAlpha;
        UIRotateContainer uiRotateContainer3 = uiRotateContainer1;
        float time4 = burstDownTime;
        float delay4 = burstStartDelay + burstAnimateTime;
        Hash[] args4 = new Hash[2]
        {
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.scale
                },
                {
                    (object)"value",
                    (object)0.05f
                }
            },
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.alpha
                },
                {
                    (object)"value",
                    (object)0.01f
                }
            }
        };
        ((UIContainer)uiRotateContainer3).tweenTo(time4, delay4, (Array)args4, (ICallable)null, 2);
        uiRotateContainer1.scale = burstStartScale;
        ((UIContainer)uiRotateContainer1).alpha = burstStartAlpha;
        // A zero-length tween delayed to the end of the burst's growth triggers playSprite.
        this.tweenTo(0.0f, burstStartDelay + burstAnimateTime, (Array)new object[0], (ICallable)new ActionCallback(playSprite), 0);
        // The returned value is the end of the spinner's growth, not the burst's.
        // startShineSequence uses it to schedule the next reward.
        return spinnerStartDelay + spinnerAnimateTime;
    }

    private void drawParticles(object p_data, int p_index)
    {
        // The view name is "particle." followed by the index, for example "particle.3".
        UIImage uiImage = ((UIContainer)this.m_particleTable).getView(RuntimeServices.op_Addition("particle.", (object)p_index)) as UIImage;
        // The start position comes from the table's drawPoints at the same index.
        Vector2 vector2 = (Vector2)this.m_particleTable.drawPoints[p_index];
        ((UIContainer)uiImage).x = vector2.x;
        ((UIContainer)uiImage).y = vector2.y;
        ((UIContainer)uiImage).alpha = UnityBuiltins.parseFloat(this.m_timingData[(object)"particleStartAlpha"].ToString());
        ((UIContainer)uiImage).scale = UnityBuiltins.parseFloat(this.m_timingData[(object)"particleStartScale"].ToString());
        float endAlpha = UnityBuiltins.parseFloat(this.m_timingData[(object)"particleEndAlpha"].ToString());
        // Each particle has its own delay key, for example "particle3Delay", so the six particles
        // leave at staggered times.
        float particleDelay = UnityBuiltins.parseFloat(this.m_timingData[(object)RuntimeServices.op_Addition(RuntimeServices.op_Addition("particle", (object)p_index), "Delay")].ToString());
        float animateTime = UnityBuiltins.parseFloat(this.m_timingData[(object)"particleAnimateTime"].ToString());
        // The target is the centre of the card back: its x plus half its width, and its y plus
        // half its height.
        float centerX = this.m_cardBack.x + this.m_cardBack.width * 0.5f;
        float centerY = this.m_cardBack.y + this.m_cardBack.height * 0.5f;
        UIImage uiImage1 = uiImage;
        float time = animateTime;
        float delay = particleDelay;
        Hash[] args = new Hash[3]
        {
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.alpha
                },
                {
                    (object)"value",
                    (object)endAlpha
                }
            },
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.X
                },
                {
                    (object)"value",
                    (object)centerX
                }
            },
            new Hash()
            {
                {
                    (object)"target",
                    (object)TargetVar.Y
                },
                {
                    (object)"value",
                    (object)centerY
                }
            }
        };
        // The particle moves from its draw point to the card back's centre while its alpha tweens
        // to particleEndAlpha.
        uiImage1.tweenTo(time, delay, (Array)args, (ICallable)null, 1);
        ((UIContainer)uiImage).alpha = 0.0f;
    }

    public virtual void addDisposeFunction(ICallable callback)
    {
        // Replaces any earlier callback instead of chaining it.
        this.m_disposeFunc = callback;
    }

    public override void dispose()
    {
        // The dispose callback runs first, while the views and data are still in place, before the
        // tweens are wiped and the references dropped.
        this.m_disposeFunc.Call(new object[0]);
        ((UIContainer)this).wipeTweens();
        base.dispose(false);
        // Set before the fields are cleared. Owners read it through the disposed property.
        this.m_disposed = true;
        this.m_particleTable = (UIPageTable)null;
        this.m_cardLayer = (UIContainer)null;
        this.m_cardHash = (Hashtable)null;
        this.m_otherHash = (Hashtable)null;
        this.m_bottomCards.Clear();
        this.m_bottomCards = (Array)null;
        // m_array is checked for null because dispose can run before any startAnimation call has
        // set it.
        if (this.m_array != null)
            this.m_array.Clear();
        this.m_array = (Array)null;
        this.m_timingData.Clear();
        this.m_timingData = (Hashtable)null;
        this.m_uiCard = (UICardV2)null;
    }

    public virtual bool disposed
    {
        get
        {
            // Returns true once dispose has run.
            return this.m_disposed;
        }
    }

    internal void ki()
    {
    }
}
