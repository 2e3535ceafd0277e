/*
 * Drives an Animator from two static flags. Each frame Update picks one of three bool parameters:
 * left wins over right, and idle is chosen when neither flag is set. OnAnimatorIK pins each hand
 * and foot to its assigned target transform at full weight. The first instance becomes the static
 * ins; later instances never fetch the Animator, so both callbacks return at once on them.
 */
using UnityEngine;

public class LeftRightAnimation : MonoBehaviour
{
    public static LeftRightAnimation ins;

    Animator myAnimator;
    public Transform leftIk;
    public Transform rightIK;
    public Transform leftfootIK;
    public Transform rightfootIK;

    [HideInInspector]
    public static bool right;
    [HideInInspector]
    public static bool left;


    /// <summary>
    /// A weight of 1 lets an IK goal fully override the animated pose; the right weights serve the
    /// right hand and foot, the left weights the left ones.
    /// </summary>
    int IK_rightWeight = 1;
    int IK_leftWeight = 1;

    // Use this for initialization
    void Awake()
    {
        if (ins == null)
        {
            ins = this;
        }
        else
        {
            return;
        }
        myAnimator = GetComponent<Animator>();
    }

    /// <summary>
    /// Unity calls this only when IK Pass is enabled on an Animator layer; a limb whose target is
    /// null keeps its animated pose.
    /// </summary>
    void OnAnimatorIK(int layerIndex)
    {
        if (!myAnimator)
            return;

        if (rightIK != null)
        {
            myAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, IK_rightWeight);
            myAnimator.SetIKRotationWeight(AvatarIKGoal.RightHand, IK_rightWeight);
            myAnimator.SetIKPosition(AvatarIKGoal.RightHand, rightIK.position);
            myAnimator.SetIKRotation(AvatarIKGoal.RightHand, rightIK.rotation);
        }

        //left Hand

        if (leftIk != null)
        {
            myAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand, IK_leftWeight);
            myAnimator.SetIKRotationWeight(AvatarIKGoal.LeftHand, IK_leftWeight);
            myAnimator.SetIKPosition(AvatarIKGoal.LeftHand, leftIk.position);
            myAnimator.SetIKRotation(AvatarIKGoal.LeftHand, leftIk.rotation);
        }

        //left foot
        if (leftfootIK != null)
        {
            myAnimator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, IK_leftWeight);
            myAnimator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, IK_leftWeight);
            myAnimator.SetIKPosition(AvatarIKGoal.LeftFoot, leftfootIK.position);
            myAnimator.SetIKRotation(AvatarIKGoal.LeftFoot, leftfootIK.rotation);
        }

        //right foot
        if (rightfootIK != null)
        {
            myAnimator.SetIKPositionWeight(AvatarIKGoal.RightFoot, IK_rightWeight);
            myAnimator.SetIKRotationWeight(AvatarIKGoal.RightFoot, IK_rightWeight);
            myAnimator.SetIKPosition(AvatarIKGoal.RightFoot, rightfootIK.position);
            myAnimator.SetIKRotation(AvatarIKGoal.RightFoot, rightfootIK.rotation);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!myAnimator)
            return;

        // Every frame exactly one of the three bools ends up true, so a bool set through Left,
        // Right, Up or Down holds only until this runs again. Example: left and right both true
        // gives leftturn.
        if (left)
        {
            disableAllAnimation();
            myAnimator.SetBool("leftturn", true);
        }
        else if (right)
        {
            disableAllAnimation();

            myAnimator.SetBool("rightturn", true);
        }
        if (!left && !right)
        {
            disableAllAnimation();
            myAnimator.SetBool("ideal", true);
        }
    }

    public void Left()
    {
        disableAllAnimation();
        myAnimator.SetBool("leftturn", true);
    }

    public void Right()
    {
        disableAllAnimation();
        myAnimator.SetBool("rightturn", true);
    }

    public void Up()
    {
        disableAllAnimation();
        myAnimator.SetBool("ideal", true);
    }

    public void Down()
    {
        disableAllAnimation();
        myAnimator.SetBool("ideal", true);
    }

    /// <summary>
    /// Clears all three bools so that the caller's single SetBool leaves exactly one state active.
    /// </summary>
    void disableAllAnimation()
    {
        myAnimator.SetBool("ideal", false);
        myAnimator.SetBool("rightturn", false);
        myAnimator.SetBool("leftturn", false);
    }
}
