/*
 * Drives a moving character. Each frame it turns velocity and gravity into a displacement, moves,
 * then resolves hits against the level's polygon edges by backing up to the first contact and
 * sliding along that edge. When greenAI is null the virtual ActionUnit and MoveUnit hooks run;
 * otherwise the AI updates the unit. The force steps build frameMoveVector, UptadeMovePosition
 * applies it, ResetCollisionVariables clears edge state, and CheckCollisions and CheckSlide
 * alternate until nothing more is hit. The edge state those methods fill is read later by
 * rotation, sword side, stick handling and BlockMoveAdjustment, which moving platforms call. Hits,
 * lava, lasers and similar events end in DropUnit.
 */
using System.Collections.Generic;
using UnityEngine;

public class GreenUnit : GreenObject
{
    public enum GreenWeapon
    { POWER_ATTACK, BLASTER, SWORD, NONE, STAFF}
    public enum GreenSmile
    { NONE, SMILE, FLAT, TIRED, JOY, RED_ANGRY, RED_GONE, ALLY_SMILE, ALLY_SAD , YELLOW_COOL, YELLOW_GONE, BLUE_COOL, BLUE_GONE}

    public enum GreenStatus
    {ALIVE, ANGEL, HOLD}


    protected float jumpMag = 8.0f * UnitUtils.JUMP_MUL;
    protected float jumpStickMag = 7.0f * UnitUtils.JUMP_MUL;

    protected float moveMag = 40.0f * UnitUtils.SPEED_MUL;
    /// <summary>
    /// Traction methods take traction × tractionMag off the speed per second, so traction 1 removes
    /// 10 units/s each second.
    /// </summary>
    protected float tractionMag = 10.0f;

    protected float maxSpeed = 7.0f * UnitUtils.SPEED_MUL;
    protected float maxStickSpeed = 0.5f * UnitUtils.SPEED_MUL;

    protected float slideWaitTime = 0.4f;
    protected float slideStartTime;

    public GreenWeapon greenWeapon;
    public bool enemy;

    public GreenObject greenTarget;
    public GreenSmile greenSmile = GreenSmile.SMILE;

    public bool paralysis;
    public bool freeze;
    public bool stick;
    public bool swamp;
    protected Quaternion rotationTarget;

    public bool slowGrav;
    public bool useGrav = true;
    public int swordSide = 1;

    public int moveSide = 1;

    /// <summary>
    /// moveVector is velocity in units per second. frameMoveVector is this frame's displacement,
    /// built by the force steps and cut back by collisions.
    /// </summary>
    public Vector3 moveVector;
    public Vector3 frameMoveVector;
    public Vector3 jumpVector;
    public Vector3 jumpVectorTmp;
    /// <summary>
    /// The part of this frame's displacement undone by backing up to a contact. Non-zero tells
    /// CheckSlide there is motion left to redirect along the edge.
    /// </summary>
    public Vector3 reuseVector;

    public Vector3 prevPos;

    public Vector3 weaponPos = Vector3.zero;
    public Vector3 floatPos = Vector3.zero;
    public Vector3 floatRot = Vector3.zero;

    public Quaternion weaponRot = Quaternion.identity;

    public float weaponWaitTime;
    public int swordAttack = -1;
    public bool attackFlag;
    public bool blockFlag;
    public bool attackBlocked;
    public bool swordBlocked;
    public float attackIv;
    protected int lastAttack;

    public int swirlState = -1;

    /// <summary>
    /// True once the unit touches an edge during the current collision pass. It is cleared by
    /// ResetCollisionVariables and by CheckSlide when the slide runs past an edge end.
    /// </summary>
    public bool onTheEdge;
    public Vector3 slideVectorN;
    public GreenEdge.EdgeType slideEdgeType;
    public GreenTrait slideEdgeTrait;

    /// <summary>
    /// Outward-normal direction of the edge chosen as the slide edge. STICK and rising-platform
    /// triggers compare it with their first edge.
    /// </summary>
    public GreenEdge.EdgeDirection slideEdgeDir;

    public Vector3 slideHorizonV;

    public Vector3 slideVerticalV;

    /// <summary>
    /// Wall and floor contacts are recorded separately because rotation follows a floor first and
    /// then a wall, and the sword side follows the wall.
    /// </summary>
    public GreenEdge.EdgeDirection verticalEdgeDir;
    public GreenEdge.EdgeDirection horizontalEdgeDir;
    public GreenObject edgeObject;
    protected float edgeArc;
    /// <summary>
    /// Distances along the edge from the contact point to each end, each extended by the radius.
    /// CheckSlide compares the slide distance with them to decide whether the unit has left the
    /// edge.
    /// </summary>
    protected float toEdgeEnd;
    protected float toEdgeStart;

    /// <summary>
    /// Position backed up to the earliest contact. It defaults to the current position after a
    /// reset.
    /// </summary>
    private Vector3 edgePos = Vector3.zero;
    /// <summary>
    /// Largest back-up fraction k seen this pass. The edge with the largest k is the one hit first
    /// during the frame's motion.
    /// </summary>
    private float maxOver;

    bool posUpdate;

    public override void InitGreenObject()
    {
        base.InitGreenObject();
        if (greenAI != null)
        greenAI.InitAI(this);
        contactSphere = true;
        radius = UnitUtils.PLAYER_RADIUS;
        rotationTarget = rotation;
    }

    public override void UpdateGreenObject()
    {
        base.UpdateGreenObject();
        if (greenAI == null)
        {
            ActionUnit();

            MoveUnit();
        }
        // Cleared every frame; the vertical and horizontal steps below then add this frame's
        // displacement to it.
        frameMoveVector = Vector3.zero;
        if (greenAI != null)
        {
            greenAI.UpdateAI(this);
        }

        // jumpVector is a one-frame impulse: it is added to velocity once and then cleared.
        moveVector += jumpVector;
        jumpVector = Vector3.zero;

        UpdateVerticalForce();
        UpdateHorizontalForce();
        UptadeMovePosition(frameMoveVector);

        ResetCollisionVariables();

        GreenLevelData gLevelData = GreenLevelData.Get();
        if (active)
        {
            // Each pass resolves the earliest edge hit, slides along it, and checks again with the
            // slid displacement. The loop ends when the remaining move is below MRG, nothing was
            // hit, or a collision callback deactivated the unit, for example lava.
            while (active && posUpdate && CheckCollisions(gLevelData.greenObjects) && CheckSlide())
            {
                maxOver = 0f;
            }
            // Only the player tests sphere contacts, against all objects and units. CheckContact
            // notifies both sides, so other units receive player contacts from here.
            if (trait == GreenTrait.PLAYER)
            {
                foreach (GreenObject gObj in gLevelData.greenObjects)
                {
                    CheckContact(gObj);
                }
                foreach (GreenUnit gUnit in gLevelData.greenUnits)
                {
                    CheckContact(gUnit);
                }
            }
            UpdateSwordSide();

        }
        UpdateRotation();

        // Sticking ends as soon as the unit is off any edge or on a non-STICK edge, and gravity is
        // turned back on.
        if (stick)
        {
            if (!onTheEdge)
            {
                stick = false;
                useGrav = true;
            }
            else
            if (slideEdgeTrait != GreenTrait.STICK)
            {
                stick = false;
                useGrav = true;
            }

        }
    }

    /// <summary>
    /// There are three modes. In the swamp the velocity is forced to -1.5·GRAV·dt, giving a slow
    /// sink. With gravity, constant-acceleration steps apply: from rest, a frame with dt 0.1 moves
    /// y by -0.005·g and leaves vy at -0.1·g. Without gravity, vy is applied unchanged.
    /// </summary>
    public virtual void UpdateVerticalForce()
    {
        if (swamp)
        {
            moveVector.y = -1.5f * UnitUtils.GRAV * GreenTime.dt;
            frameMoveVector.y += moveVector.y * GreenTime.dt;
        }
        else
        if (useGrav)
        {
            float grav = UnitUtils.GRAV;
            if (slowGrav)
                grav = 0.3f * grav;
            frameMoveVector.y += moveVector.y * GreenTime.dt - 0.5f * grav * GreenTime.dt * GreenTime.dt;
            moveVector.y -= GreenTime.dt * grav;
        }
        else
            frameMoveVector.y += moveVector.y * GreenTime.dt;
    }

    public virtual void UpdateHorizontalForce()
    {
        // Horizontal motion has no acceleration here; only velocity times dt.
        frameMoveVector.x += moveVector.x *GreenTime.dt;
    }

    /// <summary>
    /// While active, the unit aligns with a floor (an N-facing horizontal edge) first, otherwise
    /// with a wall turned ±90° by the sign of its y direction, otherwise it stands upright.
    /// Inactive units spin at 200°/s, or 700°/s for BLUE_ENEMY. The target is assigned directly,
    /// with no smoothing.
    /// </summary>
    public virtual void UpdateRotation()
    {
        if (active)
        {
            if (horizontalEdgeDir == GreenEdge.EdgeDirection.N)
                rotationTarget = GreenLogics.GetSlideQuaternion(slideHorizonV);
            else
            if (verticalEdgeDir != GreenEdge.EdgeDirection.NONE)
                rotationTarget = GreenLogics.GetSlideQuaternion(slideVerticalV, slideVerticalV.y>0? -90 : 90);
            else rotationTarget = Quaternion.identity;
        }
        else
        if (trait == GreenTrait.BLUE_ENEMY)
            rotationTarget = rotationTarget * Quaternion.Euler(0, 0, -700f * GreenTime.dt);
        else
            rotationTarget = rotationTarget * Quaternion.Euler(0, 0, -200f * GreenTime.dt);
        rotation = rotationTarget;
    }

    public virtual void MoveUnit()
    {

    }

    public virtual void ActionUnit()
    {

    }

    /// <summary>
    /// Moves shorter than MRG count as none: the position is unchanged and posUpdate goes false,
    /// which ends the collision loop in UpdateGreenObject.
    /// </summary>
    public void UptadeMovePosition(Vector3 mVec)
    {
        if (mVec.magnitude < UnitUtils.MRG)
        {
            frameMoveVector = Vector3.zero;
            posUpdate = false;
            return;
        }
        frameMoveVector = mVec;

        position += mVec;
        posUpdate = true;
    }

    public void ResetCollisionVariables()
    {
        reuseVector = Vector3.zero;
        slideEdgeDir = GreenEdge.EdgeDirection.NONE;
        verticalEdgeDir = GreenEdge.EdgeDirection.NONE;
        horizontalEdgeDir = GreenEdge.EdgeDirection.NONE;
        maxOver = 0f;
        // Defaults the back-up point to the current position, so a pass with no hit leaves the
        // unit where it is. This must run before CheckCollisions.
        edgePos = position;
        posUpdate = true;
        onTheEdge = false;
    }

    /// <summary>
    /// Tests every present object that is not missile-only and is within collision distance. Only
    /// the chosen edgeObject, and not every object touched, gets the paired GreenCollision calls.
    /// </summary>
    public bool CheckCollisions(List<GreenObject> greenObjects)
    {
        int l = 0;
        foreach (GreenObject gObj in greenObjects)
        {
            if (gObj.IsPresent())
                if (!gObj.onlyForMissle)
                    if (CheckCollisionDistance(gObj))
                    {
                        CheckCollision(gObj);
                        l++;
                    }
        }
        if (onTheEdge)
        {
            GreenCollision(edgeObject);
            edgeObject.GreenCollision(this);
        }
        return onTheEdge;
    }

    /// <summary>
    /// Treats both objects as circles in the x-y plane. They touch when the centre distance is at
    /// most the sum of the radii, and both sides are notified.
    /// </summary>
    public void CheckContact(GreenObject gObj)
    {
        if (gObj != this)
            if (IsPresent())
                if (gObj.IsPresent())
                    if (gObj.contactSphere == true)
                    {
                        Vector3 relPos = gObj.position - position;
                        relPos.z = 0f;
                        if (relPos.magnitude <= gObj.radius + radius)
                        {
                            GreenContact(gObj);
                            gObj.GreenContact(this);
                        }
                    }
    }

    /// <summary>
    /// Edge i runs from vertex i to the next one, and the last wraps to vertex 0. Edges marked
    /// inactive, such as shared sand seams, are skipped. outD is the edge direction turned +90°,
    /// used as the outward normal.
    /// </summary>
    public void CheckCollision(GreenObject greenObject)
    {
        for (int i = 0; i < greenObject.GetVerticesCount() ; i++)
        {
            if (greenObject.activeEdges == null || greenObject.activeEdges[i])
            {
                Vector3 edgeV = i == greenObject.GetVerticesCount()-1 ? 
                    greenObject.GetVertex(0) - greenObject.GetVertex(i)
                    : greenObject.GetVertex(i+1) - greenObject.GetVertex(i);
                float eL = edgeV.magnitude;
                edgeV = edgeV / eL;
                Vector3 outD = new Vector3(-edgeV.y, edgeV.x, 0f);

                Vector3 rPos = position - greenObject.GetVertex(i);

                // trCoaf is the centre's signed distance from the edge line along outD. tmCoaf is
                // this frame's motion along outD, negative when moving toward the edge.
                float trCoaf = rPos.x * outD.x + rPos.y * outD.y;
                float tmCoaf = frameMoveVector.x * outD.x + frameMoveVector.y * outD.y;

                // over is the penetration depth. A hit counts only when moving toward or along the
                // edge and when the penetration is no deeper than this frame's approach, plus MRG.
                float over = radius - trCoaf;
                if (tmCoaf <= 0f)
                    if (over > -UnitUtils.MRG)
                        if (tmCoaf + over < UnitUtils.MRG)
                        {
                            // k is the fraction of the frame move to undo. With radius 0.5, a
                            // centre 0.3 from the line and motion -0.4 along outD, over is 0.2 and
                            // k is 0.5, which backs the centre up to exactly 0.5 from the line.
                            // Shallow overlaps below MRGEDGE use k = 0 and are nudged out along
                            // the normal instead.
                            float k = 0;
                            if (over < 0f)
                                k = 0;
                            else if (over < UnitUtils.MRGEDGE)
                                k = 0;
                            else if (tmCoaf < 0.0f)
                                k = -over / tmCoaf;

                            Vector3 rVec = k * frameMoveVector;
                            Vector3 pos = position - rVec;
                            // Projection of the backed-up position along the edge from vertex i.
                            // It must fall within the edge extended by the radius at both ends.
                            float relPos = (pos.x - greenObject.GetVertex(i).x) * edgeV.x
                                + (pos.y - greenObject.GetVertex(i).y) * edgeV.y;
                            if ((relPos + radius) > 0.0f)
                                if ((eL + radius )> relPos)
                                {
                                    if (over < UnitUtils.MRGEDGE)
                                        position = position + over * outD;
                                    // Sand is told of every qualifying touch, not just the chosen
                                    // edge, so touching its side also starts its countdown.
                                    if (greenObject.trait == GreenTrait.SAND)
                                    {
                                        greenObject.GreenCollision(this);
                                    }
                                    if (k >= maxOver)
                                    {
                                        maxOver = k;
                                        edgePos = pos;
                                        reuseVector = rVec;
                                        edgeObject = greenObject;
                                    }
                                    // A purely tangential touch sets the edge state only if no
                                    // edge is held yet. Otherwise the edge with the largest k
                                    // takes over. A recorded wall is replaced only while none is
                                    // held or it faces east, and a floor only while none is held
                                    // or the held edge faces S.
                                    if (!onTheEdge && tmCoaf == 0f)
                                    {
                                        slideVectorN = edgeV;
                                        slideEdgeType = GreenEdge.GetEdgeType(slideVectorN);
                                        slideEdgeDir = GreenEdge.GetEdgeDirection(outD);
                                        slideEdgeTrait = greenObject.trait;

                                        onTheEdge = true;
                                        if (GreenEdge.GetEdgeType(edgeV) == GreenEdge.EdgeType.V)
                                        {
                                            if (verticalEdgeDir == GreenEdge.EdgeDirection.NONE
                                                || verticalEdgeDir == GreenEdge.EdgeDirection.EN
                                                || verticalEdgeDir == GreenEdge.EdgeDirection.ES)
                                            {
                                                verticalEdgeDir = GreenEdge.GetEdgeDirection(outD);
                                                slideVerticalV = slideVectorN;
                                            }
                                        } else 
                                            if (horizontalEdgeDir == GreenEdge.EdgeDirection.NONE
                                               || horizontalEdgeDir == GreenEdge.EdgeDirection.S)
                                        {
                                            horizontalEdgeDir = GreenEdge.GetEdgeDirection(outD);
                                            slideHorizonV = slideVectorN;
                                        }

                                    } else if (k >= maxOver)
                                    {
                                        slideVectorN = edgeV;
                                        slideEdgeType = GreenEdge.GetEdgeType(slideVectorN);
                                        slideEdgeDir = GreenEdge.GetEdgeDirection(outD);
                                        slideEdgeTrait = greenObject.trait;
                                        onTheEdge = true;
                                        if (GreenEdge.GetEdgeType(edgeV) == GreenEdge.EdgeType.V)
                                        {
                                            if (verticalEdgeDir == GreenEdge.EdgeDirection.NONE
                                                || verticalEdgeDir == GreenEdge.EdgeDirection.EN
                                                || verticalEdgeDir == GreenEdge.EdgeDirection.ES)
                                            {
                                                verticalEdgeDir = GreenEdge.GetEdgeDirection(outD);
                                                slideVerticalV = slideVectorN;
                                            }
                                        }
                                        else
                                            if (horizontalEdgeDir == GreenEdge.EdgeDirection.NONE
                                               || horizontalEdgeDir == GreenEdge.EdgeDirection.S)
                                        {
                                            horizontalEdgeDir = GreenEdge.GetEdgeDirection(outD);
                                            slideHorizonV = slideVectorN;
                                        }
                                            // The edge-end distances are set only in this branch,
                                            // for the edge hit first.
                                            toEdgeStart = relPos + radius;
                                            toEdgeEnd = eL + radius - relPos;
                                    }
                                }
                        }
            }
        }
    }

    /// <summary>
    /// Returns to the contact point and replays the undone displacement projected onto the edge, so
    /// the frame's remaining motion continues along it. Velocity is projected the same way and,
    /// except on an S-facing edge, passed through GetSlideTowardsEdge with a sign set by the slide
    /// direction. It returns true whenever a back-up happened, which keeps the collision loop
    /// running.
    /// </summary>
    public bool CheckSlide()
    {
        if (active)
            if (reuseVector != Vector3.zero)
            {
                position = edgePos;
                float slideCoaf = reuseVector.x * slideVectorN.x + reuseVector.y * slideVectorN.y;
                UptadeMovePosition(slideCoaf * slideVectorN);
                if (!posUpdate)
                    slideCoaf = 0f;
                Vector3 lastMoveVector = moveVector;
                float moveCoaf = moveVector.x * slideVectorN.x + moveVector.y * slideVectorN.y;
                moveVector = moveCoaf * slideVectorN;
                if (slideEdgeDir != GreenEdge.EdgeDirection.S)
                moveVector = GreenLogics.GetSlideTowardsEdge(moveVector, moveCoaf < 0f ? UnitUtils.SLIDE_ANGLE_CHANGE : -UnitUtils.SLIDE_ANGLE_CHANGE);
                // A unit hitting a moving crate keeps at least the crate's speed. For a crate
                // moving at -2, a unit going -5 whose projected speed would become 0 is set to -2.
                if (edgeObject.trait == GreenTrait.CRATE)
                {
                    GreenCrate gCrate = edgeObject as GreenCrate;
                    if (gCrate.moveVector.x < 0)
                    {
                        if (lastMoveVector.x < gCrate.moveVector.x && moveVector.x > gCrate.moveVector.x)
                        {
                            moveVector.x = gCrate.moveVector.x;
                        }
                    } else
                    if (gCrate.moveVector.x > 0)
                    {
                        if (lastMoveVector.x > gCrate.moveVector.x && moveVector.x < gCrate.moveVector.x)
                        {
                            moveVector.x = gCrate.moveVector.x;
                        }
                    }
                }
                reuseVector = Vector3.zero;
                // Sliding past either extended edge end means the unit has left this edge.
                if (slideCoaf > toEdgeEnd || slideCoaf < -toEdgeStart)
                {
                    onTheEdge = false;
                }
                return true;
            }
        return false;
    }

    /// <summary>
    /// A unit standing on this block's floor is carried by the full displacement. Otherwise only
    /// this block's edges are tested, with the block's motion reversed as the unit's own, and on a
    /// hit the unit moves to the contact point, a fraction k of the block's move. The saved edge
    /// state is then restored, so being pushed does not replace the unit's own slide state.
    /// </summary>
    public void BlockMoveAdjustment(GreenObject greenObj, Vector3 blockMove)
    {
        bool excludePos = false;
        if (onTheEdge)
        {
            if (edgeObject == greenObj)
            {
                if (horizontalEdgeDir == GreenEdge.EdgeDirection.N)
                {
                    excludePos = true;
                }
            }
        }
        if (excludePos)
        {
            position = position + blockMove;
        } else
        {
            bool saveOnTheEdge = onTheEdge;
            GreenEdge.EdgeDirection saveSlideEdgeDir = slideEdgeDir;
            GreenEdge.EdgeDirection saveVerticalEdgeDir = verticalEdgeDir;
            GreenEdge.EdgeDirection saveHorizontalEdgeDir = horizontalEdgeDir;
            GreenEdge.EdgeType saveSlideEdgeType = slideEdgeType;

            ResetCollisionVariables();

            frameMoveVector = -blockMove;

            CheckCollision(greenObj);
            if (onTheEdge)
            {
                position = edgePos;
                GreenCollision(edgeObject);
                edgeObject.GreenCollision(this);
                UpdateSwordSide();
            }

            onTheEdge = saveOnTheEdge;
            slideEdgeDir = saveSlideEdgeDir;
            verticalEdgeDir = saveVerticalEdgeDir;
            horizontalEdgeDir = saveHorizontalEdgeDir;
            slideEdgeType = saveSlideEdgeType;
        }
    }
    
    /// <summary>
    /// The sword faces 1 against an east-facing wall and -1 against a west-facing one. With no wall
    /// the side is left unchanged.
    /// </summary>
    private void UpdateSwordSide()
    {
        if (verticalEdgeDir == GreenEdge.EdgeDirection.EN
            || verticalEdgeDir == GreenEdge.EdgeDirection.ES)
            swordSide = 1;
        else
        if (verticalEdgeDir == GreenEdge.EdgeDirection.WN
            || verticalEdgeDir == GreenEdge.EdgeDirection.WS)
            swordSide = -1;
    }

    public override void GreenContact(GreenObject greenObj)
    {
        base.GreenContact(greenObj);
        if (greenObj.trait == GreenTrait.CIRCLE_LASER || greenObj.trait == GreenTrait.CIRCLE_LASER_SMALL)
        {
            DropUnit();
        }
    }

    public override void GreenCollision(GreenObject greenObj)
    {
        base.GreenCollision(greenObj);
        if (greenObj.trait == GreenTrait.LAVA)
        {
            DropUnit();
        }
        else
        if (greenObj.trait == GreenTrait.STICK)
        {
            if (!stick)
                if (slideEdgeDir == GreenEdge.GetEdgeDirection(greenObj.vertecs[0], greenObj.vertecs[1]))
                {
                    stick = true;
                    useGrav = false;
                    ResetMove();
                }
        } else
        if (greenObj.trait == GreenTrait.SWAMP)
        {
            ResetMove();
            swamp = true;
            // The swamp object is deactivated, so it triggers only once. The unit then sinks
            // through the swamp branch of UpdateVerticalForce.
            greenObj.active = false;
            Sounds.PlaySound(SoundsEnum.SWAMP);
        } else
        if (greenObj.trait == GreenTrait.OUT_OF_AIR)
        {
            // Out of air, the unit stops colliding, falling and updating.
            active = false;
            useGrav = false;
            updated = false;
            ResetMove();
        } else
        if (greenObj.trait == GreenTrait.LASER_GATE)
        {
            DropUnit();
        }
    }

    /// <summary>
    /// Slows the unit against its direction of travel without reversing it. Speed 3 with traction 1
    /// and dt 0.1 loses 1 and becomes 2; a loss larger than the speed stops the unit.
    /// </summary>
    public void ApplyVectorTracton(float traction)
    {
        float speed = moveVector.magnitude;
        if (speed > 0f)
        {
            Vector3 tractonVector = -1f * moveVector.normalized;
            Vector3 deltaVector = traction * GreenTime.dt * tractionMag * tractonVector;
            if (deltaVector.magnitude > speed)
                moveVector = Vector3.zero;
            else
                moveVector = moveVector + deltaVector;
        }
    }

    /// <summary>
    /// Same as ApplyVectorTracton on x only. It clamps at zero, so the second branch cannot undo
    /// the first.
    /// </summary>
    public void ApplyHorizontalTraction(float traction)
    {
        if (moveVector.x > 0)
        {
            moveVector.x -= traction * GreenTime.dt * tractionMag;
            if (moveVector.x < 0)
                moveVector.x = 0;
        } 
        if (moveVector.x < 0)
        {
            moveVector.x += traction * GreenTime.dt * tractionMag;
            if (moveVector.x > 0)
                moveVector.x = 0;
        }
    }

    public override void ObjectHit(GreenObject gObj)
    {
        DropUnit();
    }

    public override bool MissleHit(GreenMissle gMissle)
    {
        DropUnit();
        return true;
    }

    public override void SwordHit(GreenUnit gUnit)
    {
        DropUnit();
    }

    /// <summary>
    /// Runs only on the first call. The unit is launched up by 0.5 jumpMag and right by 0.2
    /// jumpMag, and z is set to -11. Because it is then inactive, it spins in UpdateRotation and
    /// skips collisions while it falls.
    /// </summary>
    public virtual void DropUnit()
    {
        if (active)
        {
            active = false;
            useGrav = true;
            moveVector = 0.5f * jumpMag * Vector3.up + 0.2f * jumpMag * Vector3.right;
            position.z = -11;
        }
    }

    public virtual void SwordBlocked(GreenUnit gUnit)
    {
    }

    public void ParaliseUnit()
    {
        // Each flag is set once. Repeat calls do not replay the sound or reset movement again.
        if (!paralysis)
        {
            greenSmile = GreenSmile.TIRED;
            paralysis = true;
            ResetMove();
            Sounds.PlaySound(SoundsEnum.GONE);
        }
    }
    public void FreezeUnit()
    {
        if (!freeze)
        {
            greenSmile = GreenSmile.TIRED;
            freeze = true;
            ResetMove();
            Sounds.PlaySound(SoundsEnum.FREEZE);
        }
    }

    /// <summary>
    /// A sound plays only for the player and only on a change of state: one sound for state 1,
    /// another for higher states, none for 0 or negative. The state is stored every time.
    /// </summary>
    public void SetSwirlState(int state)
    {
        if (swirlState != state && trait == GreenTrait.PLAYER)
        {
            if (state == 1)
            {
                Sounds.PlaySound(SoundsEnum.MIND_CONTROLL1);
            } else
            if (state > 1)
            {
                Sounds.PlaySound(SoundsEnum.MIND_CONTROLL2);
            }
        }
        swirlState = state;
    }

    public void ResetMove()
    {
        moveVector = Vector3.zero;
    }

}
