/*
 * Runs an animation state machine. It holds a current and a previous state node. It switches
 * states either at once (ForceState) or along a route from SageStatePathfinder
 * (TransitionToState), and Update moves along that route or follows the cheapest outgoing link
 * once the current state ends. When the graph sits inside a blend graph, state slots are faded by
 * target input weight instead of being started and stopped. On start it picks an entry state from
 * satisfied condition nodes, then the initial state, then the first state node. It also turns
 * configured mixing-transform names into Transforms under the library's animation target and
 * applies them to clip AnimationStates in nested blend graphs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SageInternal
{
  ////////////////////////////////////////
  /// SageStateGraph
  ////////////////////////////////////////
  public class SageStateGraph : SageBaseGraph, ISageGraph, ISageStateGraph, ISageConfigOwner
  {
    #region SageStateGraph
    private int                                     m_nLayer                = 0;
    private bool                                    m_bStartActive          = true;
    private bool                                    m_bParallel             = false;
    private AnimationBlendMode                      m_oBlendMode            = AnimationBlendMode.Blend;
    /// <summary>
    /// Raw stored flag only. The UseInitialState property also reports true for root and parallel
    /// graphs, and ReadFromConfig/WriteToConfig persist only this raw value.
    /// </summary>
    private bool                                    m_bUseInitialState      = false;
    /// <summary>
    /// Null before the first start and reset to null when the graph stops. Every switch first
    /// copies the old value into m_oPreviousState.
    /// </summary>
    private SageBaseStateNode                       m_oCurrentState         = null;      
    private SageBaseStateNode                       m_oPreviousState        = null;
    /// <summary>
    /// The initial state is held by guid and turned back into a name on every read of InitialState.
    /// </summary>
    private string                                  m_oInitialStateGuid     = string.Empty;
    /// <summary>
    /// Name plus recursive-flag pairs from config. UpdateAllMixingTransforms turns them into
    /// m_oMixingTransforms.
    /// </summary>
    private List<SageMixingTransfromConfig>         m_oMixingTransformConfigs = new List<SageMixingTransfromConfig> ();
    private List<SageMixingTransfrom>               m_oMixingTransforms     = new List<SageMixingTransfrom>();
    /// <summary>
    /// States still to visit on a route. TransitionToState may set this to null (on failure or from
    /// the pathfinder), so every reader checks for null first.
    /// </summary>
    private List<SageBaseStateNode>                 m_oStatePath            = new List<SageBaseStateNode>();
    #endregion

    #region Properties
    public SageStateGraph() : base (SageGraphType.State)                                { return; }
    public float Weight               { get { return BaseWeight;                     }  set { BaseWeight = value;         } }
    public int Layer                  { get { return m_nLayer;                       }  set { m_nLayer = value;           } }
    public bool StartActive           { get { return m_bStartActive;                 }  set { m_bStartActive = value;     } } 
    public bool Parallel              { get { return m_bParallel;                    }  set { m_bParallel = value;        } }
    /// <summary>
    /// Scales by the library's global weight when a library is set. For example, a base final
    /// weight of 0.5 and a global weight of 0.8 give 0.4.
    /// </summary>
    public override float FinalWeight { get { return (Library != null) ? base.FinalWeight * Library.GlobalWeight : base.FinalWeight;     } }
    public AnimationBlendMode BlendMode  { get { return m_oBlendMode;                }  set { m_oBlendMode = value;          } } 
    public SageBaseStateNodeSlot CurrentStateSlot { get { return (m_oCurrentState != null) ? m_oCurrentState.StateSlot : null; } }
    public string CurrentState { get { return (m_oCurrentState == null) ? "None" : m_oCurrentState.Name; } }
    /// <summary>
    /// The setter looks the name up case-insensitively and stores that node's guid; an unknown name
    /// clears the guid. The getter returns an empty string when no node has the stored guid.
    /// </summary>
    public string InitialState
    {
      get 
      { 
        SageBaseStateNode stateNode = FindStateNodeByGuid (m_oInitialStateGuid);
        return (stateNode != null) ? stateNode.Name : string.Empty;   
      }
      set
      {
        SageBaseStateNode stateNode = FindStateNode (value);
        m_oInitialStateGuid = (stateNode != null) ? stateNode.Guid : string.Empty;
      }
    }
    /// <summary>
    /// Forced true for a root graph (no parent state graph) and for a parallel graph. When true,
    /// condition-based entry on start is skipped and only the initial-state fallback applies.
    /// </summary>
    public bool UseInitialState { get { return m_bUseInitialState || ParentStateGraph == null || Parallel == true; }  set { m_bUseInitialState = value;   } } 
    private SageBaseStateNodeSlot PreviousStateSlot { get { return (m_oPreviousState != null) ? m_oPreviousState.StateSlot : null; } }
    public string PreviousState { get { return (m_oPreviousState == null) ? "None" : m_oPreviousState.Name; } }
    public SageBaseStateNode PreviousStateNode { get { return m_oPreviousState; } }
    public List <SageMixingTransfromConfig >  MixingTransformConfigs { get { return m_oMixingTransformConfigs; } }
    /// <summary>
    /// Returns this graph's own configs if it has any. Otherwise a non-parallel nested graph uses
    /// its parent state graph's own list, which is one level up and not the parent's inherited
    /// list. Otherwise it returns the empty own list.
    /// </summary>
    public List <SageMixingTransfromConfig >  TopMixingTransformConfigs { get {
        return (m_oMixingTransformConfigs.Count > 0) ? m_oMixingTransformConfigs :
               ((Parallel == false) && ParentStateGraph != null) ? ParentStateGraph.MixingTransformConfigs :
                m_oMixingTransformConfigs;
      }
    } 
    public List <SageMixingTransfrom> MixingTransforms { get { return m_oMixingTransforms; } }
    #endregion

    #region PostInit
    public override void PostInit()
    {
      base.PostInit();
    }
    #endregion

    #region AddAllMixingTransforms
    /// <summary>
    /// Walks top-level nodes. Blend-graph state nodes get this graph's resolved transforms applied
    /// to the clips inside them. Nested state-machine nodes recurse into that graph's own
    /// AddAllMixingTransforms, which uses that graph's own transform list. Slot 0 of each such node
    /// carries the nested graph.
    /// </summary>
    protected void AddAllMixingTransforms()
    {
      for (int i = 0; i < Nodes.Count; i++)
      {
        if (Nodes[i] is SageBlendGraphStateNode)
        {
          AddAllMixingTransforms ((((Nodes[i].Slots[0]) as SageBlendGraphStateNodeSlot).BlendGraph as SageBlendGraph));
        }
        else
        if (Nodes[i] is SageStateMachineStateNode)
        {
          SageStateGraph stateGraph = (((Nodes[i].Slots[0]) as SageStateMachineStateNodeSlot).StateGraph as SageStateGraph);
          stateGraph.AddAllMixingTransforms ();
        }
      }
    }
    /// <summary>
    /// Recurses through a blend graph. Clip nodes with an AnimationState receive this state graph's
    /// transforms, nested blend graphs are walked with the same list, and nested state machines
    /// hand off to their own lists. A null blend graph does nothing.
    /// </summary>
    private void AddAllMixingTransforms (SageBlendGraph blendGraph)
    {
      if (blendGraph != null)
      {
        for (int i = 0; i < blendGraph.Nodes.Count; i++)
        {
          if (blendGraph.Nodes[i] is SageAnimationClipNode)
          {
            SageAnimationClipNodeSlot slot = (blendGraph.Nodes[i].Slots[0] as SageAnimationClipNodeSlot);
            if (slot != null &&
                slot.AnimState != null)
            {
              AddMixingTransforms (slot.AnimState);
            }
          }
          else
          if (blendGraph.Nodes[i] is SageBlendGraphStateNode)
          {
            AddAllMixingTransforms ((((blendGraph.Nodes[i].Slots[0]) as SageBlendGraphStateNodeSlot).BlendGraph as SageBlendGraph));
          }
          else
          if (blendGraph.Nodes[i] is SageStateMachineStateNode)
          {
            SageStateGraph stateGraph = (((blendGraph.Nodes[i].Slots[0]) as SageStateMachineStateNodeSlot).StateGraph as SageStateGraph);
            stateGraph.AddAllMixingTransforms ();
          }
        }
      }
    }
    #endregion

    #region RemoveAllMixingTransforms
    /// <summary>
    /// Mirror of AddAllMixingTransforms. It takes this graph's transforms off every reachable clip
    /// AnimationState, and nested state machines clear their own.
    /// </summary>
    public void RemoveAllMixingTransforms()
    {
      for (int i = 0; i < Nodes.Count; i++)
      {
        if (Nodes[i] is SageBlendGraphStateNode)
        {
          RemoveAllMixingTransforms ((((Nodes[i].Slots[0]) as SageBlendGraphStateNodeSlot).BlendGraph as SageBlendGraph));
        }
        else
        if (Nodes[i] is SageStateMachineStateNode)
        {
          SageStateGraph stateGraph = (((Nodes[i].Slots[0]) as SageStateMachineStateNodeSlot).StateGraph as SageStateGraph);
          stateGraph.RemoveAllMixingTransforms ();
        }
      }
      // Must come after the walk: RemoveMixingTransforms iterates this list, so clearing it first
      // would remove nothing from the states.
      m_oMixingTransforms.Clear();
    }
    /// <summary>
    /// Same traversal as the private add overload, but removing. It is public so a single blend
    /// graph can be stripped.
    /// </summary>
    public void RemoveAllMixingTransforms (SageBlendGraph blendGraph)
    {
      if (blendGraph != null)
      {
        for (int i = 0; i < blendGraph.Nodes.Count; i++)
        {
          if (blendGraph.Nodes[i] is SageAnimationClipNode)
          {
            SageAnimationClipNodeSlot slot = (blendGraph.Nodes[i].Slots[0] as SageAnimationClipNodeSlot);
            if (slot != null &&
                slot.AnimState != null)
            {
              RemoveMixingTransforms (slot.AnimState);
            }
          }
          else
          if (blendGraph.Nodes[i] is SageBlendGraphStateNode)
          {
            RemoveAllMixingTransforms ((((blendGraph.Nodes[i].Slots[0]) as SageBlendGraphStateNodeSlot).BlendGraph as SageBlendGraph));
          }
          else
          if (blendGraph.Nodes[i] is SageStateMachineStateNode)
          {
            SageStateGraph stateGraph = (((blendGraph.Nodes[i].Slots[0]) as SageStateMachineStateNodeSlot).StateGraph as SageStateGraph);
            stateGraph.RemoveAllMixingTransforms ();
          }
        }
      }
    }
    #endregion


    #region IsStateInTransitionPath
    public bool IsStateInTransitionPath(SageBaseStateNode state)
    {
      return (m_oStatePath != null) ? m_oStatePath.Contains (state) : false;
    }
    #endregion

    #region IsStateTransitionPathActive
    public bool IsStateTransitionPathActive()
    {
      return (m_oStatePath != null) ? m_oStatePath.Count > 0 : false;
    }
    #endregion

    #region IsTransformMixing
    /// <summary>
    /// Compares against each resolved Transform's own object name, ignoring case under the current
    /// culture, not against the path string that was passed to Transform.Find.
    /// </summary>
    private bool IsTransformMixing (string name)
    {
      for (int i = 0; i < m_oMixingTransforms.Count; i++)
      {
        if (m_oMixingTransforms[i].m_oTransform != null)
        {
          if (m_oMixingTransforms[i].m_oTransform.name.Equals (name, StringComparison.CurrentCultureIgnoreCase))
          {
            return true;
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Matches by object reference rather than by name; entries whose Transform is null are
    /// skipped.
    /// </summary>
    private bool IsTransformMixing (Transform transform)
    {
      for (int i = 0; i < m_oMixingTransforms.Count; i++)
      {
        if (m_oMixingTransforms[i].m_oTransform != null)
        {
          if (m_oMixingTransforms[i].m_oTransform == transform)
          {
            return true;
          }
        }
      }
      return false;
    }
    #endregion

    #region AddMixingTransforms/RemoveMixingTransforms
    /// <summary>
    /// Applies each resolved transform with its recursive flag through Unity's
    /// AnimationState.AddMixingTransform, limiting that state to those bones. A null state is
    /// ignored.
    /// </summary>
    public void AddMixingTransforms (AnimationState animState)
    {
      if (animState != null)
      {
        for (int i = 0; i < m_oMixingTransforms.Count; i++)
        {
          animState.AddMixingTransform (m_oMixingTransforms[i].m_oTransform, m_oMixingTransforms[i].m_bRecursive);
        }
      }
    }
    /// <summary>
    /// Takes each resolved transform back off the given state. A null state is ignored.
    /// </summary>
    public void RemoveMixingTransforms (AnimationState animState)
    {
      if (animState != null)
      {
        for (int i = 0; i < m_oMixingTransforms.Count; i++)
        {
          animState.RemoveMixingTransform (m_oMixingTransforms[i].m_oTransform);
        }
      }
    }
    #endregion

    #region UpdateMixingTransforms
    /// <summary>
    /// Rebuilds the resolved transform list and reapplies it. It does nothing in edit mode unless
    /// library debugging is on. The order is: strip the old transforms from every state and clear
    /// the list, resolve the configs, then apply. With no library or no animation target the list
    /// stays empty after the strip, so states keep none of this graph's transforms.
    /// </summary>
    public void UpdateAllMixingTransforms()
    {
      if (!Application.isPlaying && SageFactory.LibraryDebugActive==false)
      {
        return;
      }

      // Has to run before the list is rebuilt, because removal relies on the old Transform
      // references still in m_oMixingTransforms.
      RemoveAllMixingTransforms();

      if (Library != null && Library.AnimTarget != null)
      {
        List <SageMixingTransfromConfig > configs = TopMixingTransformConfigs;
        for (int i = 0; i < configs.Count; i++)
        {
          // Skips a config whose name already matches a resolved transform, so duplicate names
          // resolve only once.
          if (IsTransformMixing (configs[i].m_szName) == false)
          {
            // Transform.Find treats the name as a path relative to the animation target and
            // searches its children.
            Transform transform = Library.AnimTarget.transform.Find (configs[i].m_szName);
            if (transform != null)
            {
              m_oMixingTransforms.Add (new SageMixingTransfrom (transform, configs[i].m_bRecursive));
            }
            else
            {
              Debug.LogError ("[Sage] Unable to find mixing transform \"" + configs[i].m_szName + "\"!");
            }
          }
        }
      }


      // Nested state machines called from here rebuild nothing; they only apply whatever lists
      // they already hold.
      AddAllMixingTransforms();
    }
    #endregion

    #region Stop
    /// <summary>
    /// After stopping itself, this graph also stops the state in the parent state graph that hosts
    /// it. That host may be this graph directly or an enclosing blend graph.
    /// </summary>
    public override void Stop(float stopTime)
    {
      base.Stop (stopTime);

      ISageStateGraph parent = ParentStateGraph;

      ISageGraph graph = this;

      // Climbs the ParentGraph chain until the next step would be the parent state graph. This
      // leaves graph as the graph directly owned by a node of that parent; with no parent it
      // climbs to the root.
      while (graph.ParentGraph != parent)
      {
        graph = graph.ParentGraph;
      }

      if (parent != null)
      {
        for (int i = 0; i < parent.Nodes.Count; i++)
        {
          ISageNode node = parent.Nodes[i];
          if (node is SageStateMachineStateNode)
          {
            SageStateMachineStateNode     stateMachineNode = (node as SageStateMachineStateNode);
            SageStateMachineStateNodeSlot slot             = (stateMachineNode.StateSlot as SageStateMachineStateNodeSlot);

            // Only a started slot whose nested graph is the one found is stopped, with the same
            // stop time. The break stops at the first match.
            if (slot.StateGraph == graph && slot.StateStarted == true)
            {
              slot.Stop (stopTime);
              break;
            }
          }
          else
          if (node is SageBlendGraphStateNode)
          {
            SageBlendGraphStateNode     blentTreeStateNode = (node as SageBlendGraphStateNode);
            SageBlendGraphStateNodeSlot slot               = (blentTreeStateNode.StateSlot as SageBlendGraphStateNodeSlot);

            if (slot.BlendGraph == graph && slot.StateStarted == true)
            {
              slot.Stop (stopTime);
              break;
            }
          }
        }

      }
    }
    #endregion

    #region OnGraphStatusChanged
    /// <summary>
    /// Order matters on both edges. On entering Stopped from a running status, base is told first,
    /// then parallel sub-machines are stopped and current-state bookkeeping is cleared. On leaving
    /// Stopped for a running status, mixing transforms and StartActive parallel sub-machines are
    /// set up before base is told. Changes between running statuses only reach base.
    /// </summary>
    public override void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
    {
      if (oldStatus == SageStatus.Starting || oldStatus == SageStatus.Active || oldStatus == SageStatus.Stopping)
      {
        if (newStatus == SageStatus.Stopped)
        {
          base.OnGraphStatusChanged (oldStatus, newStatus);

          for (int i = 0; i < Nodes.Count; i++)
          {
            if (Nodes[i] is SageParallelStateMachineStateNode)
            {
              SageParallelStateMachineStateNodeSlot pslot = (Nodes[i].Slots[0] as SageParallelStateMachineStateNodeSlot);
              // Stops at once (time 0) only parallel slots that are not already stopped.
              if (pslot.Status != SageStatus.Stopped)
              {
                pslot.Stop (0.0f);
              }
            }
          }

          RemoveAllMixingTransforms();
          // Clearing the current state means the next start chooses a fresh entry state, and
          // SwitchState will not act on a state slot from the previous run.
          m_oCurrentState = null;
        }
        else
        {
          base.OnGraphStatusChanged (oldStatus, newStatus);
        }
      }
      else
      if (newStatus == SageStatus.Starting || newStatus == SageStatus.Active || newStatus == SageStatus.Stopping)
      {
        if (oldStatus == SageStatus.Stopped)
        {
          UpdateAllMixingTransforms();

          for (int i = 0; i < Nodes.Count; i++)
          {
            if (Nodes[i] is SageParallelStateMachineStateNode)
            {
              SageParallelStateMachineStateNodeSlot pslot = (Nodes[i].Slots[0] as SageParallelStateMachineStateNodeSlot);

            // Only parallel sub-machines flagged StartActive start with this graph; the others
            // wait to be started elsewhere.
            if (pslot.StateGraph.StartActive)
              {
                pslot.Start (0.0f);
              }
            }
          }

          base.OnGraphStatusChanged (oldStatus, newStatus);
        }
        else
        {
          base.OnGraphStatusChanged (oldStatus, newStatus);
        }
      }
      else
      {
        base.OnGraphStatusChanged (oldStatus, newStatus);
      }


      if (newStatus == SageStatus.Starting || newStatus == SageStatus.Active)
      {
        if (oldStatus == SageStatus.Stopped)
        {
          // Inside a blend graph, states are shown by weight. Every state slot is therefore set to
          // weight 0 instantly, so that only the entry state forced below is raised to 1.
          if (ParentBlendGraph != null)
          {
            for (int i = 0; i < Nodes.Count; i++)
            {
              if (Nodes[i] is SageBaseStateNode)
              {
                (((Nodes[i]) as SageBaseStateNode).Slots[0] as SageBaseStateNodeSlot).SetTargetInputWeight (0.0f, 0.0f);
              }
            }
          }

          // Entry selection. Condition nodes are evaluated in node order and each satisfied one
          // has its reaction flags reset. When UseInitialState is false, the first satisfied
          // condition with a linked state of non-negative InCost picks the lowest such cost. For
          // example, links with InCost 2, -1 and 0.5 choose the 0.5 state. If none qualifies, the
          // loop moves on to the next condition node.
          bool gotState = false;

          for (int i = 0; i < Nodes.Count; i++)
          {
            if (Nodes[i] is SageConditionStateNode)
            {
              SageConditionStateNodeSlot slot = (Nodes[i].Slots[0] as SageConditionStateNodeSlot);

              slot.UpdateCondition();
              if (slot.ConditionSatisfied)
              {
                slot.ReactionActive        = false;
                slot.ConditionJustSatisfied=false;
                if (UseInitialState==false)
                {
                  float              stateCost = float.MaxValue;
                  SageBaseStateNode  state     = null;

                  for (int j=0; j<slot.Outputs[0].Links.Count; j++)
                  {
                    ISageNodeLink link = slot.Outputs [0].Links[j];
                    if (link.Target.Parent is SageBaseStateNodeSlot &&
                        link.Target.Parent.Parent is SageBaseStateNode)
                    {
                      SageBaseStateNodeSlot     baseStateNodeSlot = (link.Target.Parent as SageBaseStateNodeSlot);
                      SageBaseStateNode  baseStateNode     = (link.Target.Parent.Parent as SageBaseStateNode);

                      // Strict less-than keeps the earlier link when two costs are equal. A
                      // negative InCost excludes a state from selection.
                      if (baseStateNodeSlot.InCost >= 0.0f && baseStateNodeSlot.InCost < stateCost)
                      {
                        stateCost = baseStateNodeSlot.InCost;
                        state     = baseStateNode;
                      }
                    }
                  }
                  if (state != null)
                  {
                    // A transition time of 0 makes the entry state take over immediately.
                    ForceState (state.Name, 0.0f);
                    gotState = true;
                    break;
                  }

                }
              }
            }
          }

          // Falls back to the initial state. If forcing it fails (for example, no node has that
          // name), the first state node in node order is used.
          if (gotState == false && ForceState (InitialState, 0.0f) == false)
          {
            for (int i = 0; i < Nodes.Count; i++)
            {
              if (Nodes[i] is SageBaseStateNode)
              {
                ForceState ((Nodes[i] as SageBaseStateNode).Name, 0.0f);
                break;
              }
            }
          }
        }
      }
    }
    #endregion

    #region ForceState
    /// <summary>
    /// This overload uses a transition time of 0.001; the two-argument overload passes the given
    /// time with restart disallowed.
    /// </summary>
    public bool ForceState (string stateName)
    {
      return ForceState (stateName, 0.001f);
    }
    public bool ForceState (string stateName, float transitionTime)
    {
      return ForceState (stateName, transitionTime, false);
    }
    /// <summary>
    /// Looks the name up case-insensitively. An unknown name gives a null node, and SwitchState
    /// returns false.
    /// </summary>
    public bool ForceState (string stateName, float transitionTime, bool allowStateRestart)
    {
      return SwitchState (FindStateNode (stateName), transitionTime, allowStateRestart);
    }
    public bool ForceState (SageBaseStateNode state, float transitionTime)
    {
      return ForceState (state, transitionTime, false);
    }
    public bool ForceState (SageBaseStateNode state, float transitionTime, bool allowStateRestart)
    {
      return SwitchState (state, transitionTime, allowStateRestart);
    }
    /// <summary>
    /// Switches directly with no routing. It returns false for a null state, or for the current
    /// state unless restart is allowed. The old slot is stopped (or faded to weight 0 inside a
    /// blend graph) over transitionTime, then the new slot is started (or faded to 1) over the same
    /// time. With restart, the same slot is stopped and then started again.
    /// </summary>
    private bool SwitchState (SageBaseStateNode state, float transitionTime, bool allowStateRestart)
    {
      if (state == null || (allowStateRestart == false && CurrentStateSlot != null && CurrentStateSlot.Parent == state))
      {
        return false;
      }

      if (CurrentStateSlot != null)
      {
        if (ParentBlendGraph == null)
        {
          CurrentStateSlot.Stop (transitionTime);
        }
        else
        {
          CurrentStateSlot.SetTargetInputWeight (0.0f, transitionTime);
        }
      }

      m_oPreviousState = m_oCurrentState;
      m_oCurrentState = state;

      if (CurrentStateSlot != null)
      {
        if (ParentBlendGraph == null)
        {
          CurrentStateSlot.Start (transitionTime);
        }
        else
        {
          CurrentStateSlot.SetTargetInputWeight (1.0f, transitionTime);
        }
      }

      return true;
    }

    #endregion

    #region TransitionToState
    public bool TransitionToState (string stateName)
    {
      return TransitionToState (stateName, false);
    }
    public bool TransitionToState (string stateName, bool allowStateRestart)
    {
      return TransitionToState (FindStateNode (stateName), allowStateRestart);
    }
    public bool TransitionToState (SageBaseStateNode targetState)
    {
      return TransitionToState (targetState, false);
    }
    /// <summary>
    /// Routed switch. Unlike SwitchState, each step uses the slots' own OutTime and InTime. It
    /// returns false for a null target or the current target without restart, and clears the route
    /// when the pathfinder yields fewer than two states.
    /// </summary>
    public bool TransitionToState (SageBaseStateNode targetState, bool allowStateRestart)
    {
      if (targetState == null || (allowStateRestart == false && targetState == m_oCurrentState))
      {
        return false;
      }

      // A restart builds the route [current, current], so the block below stops and restarts the
      // same state and leaves an empty route.
      if (allowStateRestart == true && targetState == m_oCurrentState)
      {
        m_oStatePath = new List<SageBaseStateNode>();
        m_oStatePath.Add (m_oCurrentState);
        m_oStatePath.Add (targetState);
      }
      else
      {
        m_oStatePath = SageStatePathfinder.GetPath (this, m_oCurrentState, targetState);
      }

      if (m_oStatePath != null && m_oStatePath.Count > 1)
      {
        // Only a route that begins at the current state is stepped now. Otherwise the route is
        // kept, true is returned, and Update later jumps to route[0].
        if (m_oStatePath[0] == m_oCurrentState)
        {
          if (CurrentStateSlot != null)
          {
            if (ParentBlendGraph == null)
            {
              CurrentStateSlot.Stop (CurrentStateSlot.OutTime);
            }
            else
            {
              CurrentStateSlot.SetTargetInputWeight (0.0f, CurrentStateSlot.OutTime);
            }
          }

          m_oPreviousState = m_oCurrentState;
          m_oCurrentState = m_oStatePath[1];

          if (CurrentStateSlot != null)
          {
            if (ParentBlendGraph == null)
            {
              CurrentStateSlot.Start (CurrentStateSlot.InTime);
            }
            else
            {
              CurrentStateSlot.SetTargetInputWeight (1.0f, CurrentStateSlot.InTime);
            }
          }

          // Drops the departed and entered states. For example, route [A, B, C] from A switches to
          // B and leaves [C] for Update to reach.
          m_oStatePath.RemoveAt (0);
          m_oStatePath.RemoveAt (0);
        }
        return true;
      }
      m_oStatePath = null;
      return false;
    }
    #endregion

    #region FindStateNode/FindStateNodeByGuid
    /// <summary>
    /// Returns the first state node, in node order, whose name matches ignoring case under the
    /// current culture. With duplicate names the earlier node wins, and non-state nodes are
    /// skipped.
    /// </summary>
    protected SageBaseStateNode FindStateNode (string stateName)
    {
      for (int i = 0; i < Nodes.Count; i++)
      {
        if (Nodes[i] is SageBaseStateNode && (Nodes[i] as SageBaseStateNode).Name.Equals (stateName, StringComparison.CurrentCultureIgnoreCase))
        {
          return (Nodes[i] as SageBaseStateNode);
        }
      }
      return null;
    }
    /// <summary>
    /// Guid match is an exact, case-sensitive string comparison, unlike the name lookup above.
    /// </summary>
    protected SageBaseStateNode FindStateNodeByGuid (string stateNodeGuid)
    {
      for (int i = 0; i < Nodes.Count; i++)
      {
        if (Nodes[i] is SageBaseStateNode && (Nodes[i] as SageBaseStateNode).Guid == stateNodeGuid)
        {
          return (Nodes[i] as SageBaseStateNode);
        }
      }
      return null;
    }
    #endregion

    #region Update
    /// <summary>
    /// Condition slots linked from the current state with an active reaction are updated before
    /// base.Update. After that, a stopped graph does nothing more.
    /// </summary>
    public override void Update(float deltaTime)
    {
      if (CurrentStateSlot != null)
      {
        for (int i = 0; i < CurrentStateSlot.Outputs.Count; i++)
        {
          for (int j = 0; j < CurrentStateSlot.Outputs[i].Links.Count; j++)
          {
            if (CurrentStateSlot.Outputs[i].Links[j].Target.Parent is SageConditionStateNodeSlot)
            {
              SageConditionStateNodeSlot conditionSlot = (CurrentStateSlot.Outputs[i].Links[j].Target.Parent as SageConditionStateNodeSlot);
              if (conditionSlot.ReactionActive)
              {
                conditionSlot.Update (deltaTime);
              }
            }
          }
        }
      }

      base.Update(deltaTime);

      if (Status == SageStatus.Stopped)
        return;

      // A pending route advances one state each time the current slot finishes. Loop, PingPong and
      // ClampForever slots advance as soon as they are Active, so a route passes through looping
      // states instead of waiting.
      if (m_oStatePath != null && m_oStatePath.Count > 0 && CurrentStateSlot != null)
      {
        if (CurrentStateSlot.IsFinished || (((CurrentStateSlot.WrapMode == WrapMode.Loop || CurrentStateSlot.WrapMode == WrapMode.PingPong || CurrentStateSlot.WrapMode == WrapMode.ClampForever) && CurrentStateSlot.Status == SageStatus.Active)))
        {
          if (CurrentStateSlot != null)
          {
            if (ParentBlendGraph == null)
            {
              CurrentStateSlot.Stop (CurrentStateSlot.OutTime);
            }
            else
            {
              CurrentStateSlot.SetTargetInputWeight (0.0f, CurrentStateSlot.OutTime);
            }
          }

          m_oPreviousState = m_oCurrentState;
          m_oCurrentState = m_oStatePath[0];

          if (CurrentStateSlot != null)
          {
            if (ParentBlendGraph == null)
            {
              CurrentStateSlot.Start (CurrentStateSlot.InTime);
            }
            else
            {
              CurrentStateSlot.SetTargetInputWeight (1.0f, CurrentStateSlot.InTime);
            }
          }
          m_oStatePath.RemoveAt (0);
        }
      }
      else
      if (CurrentStateSlot != null && CurrentStateSlot.Outputs.Count > 0 &&
          CurrentStateSlot.Outputs[0].Links.Count > 0 &&
          CurrentStateSlot.IsFinished == true)
      {
        // With no route, a finished state follows its output-0 links to the linked state with the
        // lowest non-negative InCost, keeping the earlier link on ties. Links to non-state slots,
        // such as conditions, are ignored.
        float              stateInCost = float.MaxValue;
        SageBaseStateNode  state       = null;

        for (int i = 0; i < CurrentStateSlot.Outputs[0].Links.Count; i++)
        {
          ISageNodeLink link = CurrentStateSlot.Outputs [0].Links[i];
          if (link.Target.Parent is SageBaseStateNodeSlot &&
              link.Target.Parent.Parent is SageBaseStateNode)
          {
            SageBaseStateNodeSlot     baseStateNodeSlot = (link.Target.Parent as SageBaseStateNodeSlot);
            SageBaseStateNode  baseStateNode     = (link.Target.Parent.Parent as SageBaseStateNode);

            if (baseStateNodeSlot.InCost >= 0.0f && baseStateNodeSlot.InCost < stateInCost)
            {
              stateInCost = baseStateNodeSlot.InCost;
              state     = baseStateNode;
            }
          }
        }

        if (state != null)
        {
          if (CurrentStateSlot != null)
          {
            if (ParentBlendGraph == null)
            {
              CurrentStateSlot.Stop (CurrentStateSlot.OutTime);
            }
            else
            {
              CurrentStateSlot.SetTargetInputWeight (0.0f, CurrentStateSlot.OutTime);
            }
          }

          m_oPreviousState = m_oCurrentState;
          m_oCurrentState = state;

          if (CurrentStateSlot != null)
          {
            if (ParentBlendGraph == null)
            {
              CurrentStateSlot.Start (CurrentStateSlot.InTime);
            }
            else
            {
              CurrentStateSlot.SetTargetInputWeight (1.0f, CurrentStateSlot.InTime);
            }
          }
        }
        else
        {
          if (ParentBlendGraph == null)
          {
            // No reachable next state, so the whole graph stops. Through the Stop override, this
            // also stops the slot in the parent state graph that hosts it.
            Stop (CurrentStateSlot.OutTime);
          }
          else
          {
            CurrentStateSlot.SetTargetInputWeight (0.0f, CurrentStateSlot.OutTime);
          }
        }
      }
      else
      if (CurrentStateSlot != null)
      {
        // A terminal state (no output-0 links) ends the graph once it finishes, but only while the
        // graph is Active, so a graph already Starting or Stopping is left alone.
        if (CurrentStateSlot.Outputs.Count == 0 || 
            CurrentStateSlot.Outputs[0].Links.Count == 0)
        {
          if (CurrentStateSlot.IsFinished == true &&
              Status == SageStatus.Active)
          {
            if (ParentBlendGraph == null)
            {
              Stop (CurrentStateSlot.OutTime);
            }
            else
            {
              CurrentStateSlot.SetTargetInputWeight (0.0f, CurrentStateSlot.OutTime);
            }
          }
        }
      }
    }
    #endregion

    #region IsAnyChildActive
    public override bool IsAnyChildActive()
    {
      // A current state with any outgoing link on output 0 counts as an active child, even when
      // base would report none.
      if (CurrentStateSlot != null && CurrentStateSlot.Outputs.Count >= 1 && CurrentStateSlot.Outputs[0].Links.Count >= 1)
      {
        return true;
      }
      return base.IsAnyChildActive ();
    }
    #endregion

    #region ReadFromConfig/WriteToConfig
    /// <summary>
    /// A paste applies only the base config. Otherwise weight defaults to 1 and layer to 0, while
    /// blend mode, StartActive and Parallel keep their current values when their keys are absent.
    /// </summary>
    public override void ReadFromConfig(SageGraphConfig config, bool pasteOperation)
    {
      base.ReadFromConfig (config, pasteOperation);
      if (!pasteOperation)
      {
        m_fBaseWeight            = Config.Floats.Get ("Weight",               1.0f);
        m_nLayer                 = Config.Ints.Get   ("Layer",                0);
        // Blend mode is stored as its integer enum value.
        BlendMode                = (AnimationBlendMode)Config.Ints.Get("BlendMode", (int)BlendMode);
        StartActive              = Config.Bools.Get  ("StartActive",          StartActive);
        Parallel                 = Config.Bools.Get  ("Parallel",             Parallel);
        m_oInitialStateGuid      = Config.Strings.Get("InitialStateGuid",     string.Empty);
        m_bUseInitialState       = Config.Bools.Get  ("UseInitialState",      false);

        // The config list is cleared first, so repeated reads replace it rather than append.
        // Entries are read from index-suffixed keys 0 to count-1; a missing name defaults to empty
        // and a missing recursive flag defaults to true.
        m_oMixingTransformConfigs.Clear();
        int mixingTransformCount = Config.Ints.Get   ("MixingTransformCount",0);
        for (int i=0; i<mixingTransformCount; i++)
        {
          string mixingTransformName      = Config.Strings.Get ("MixingTransformName"     + i.ToString(), string.Empty);
          bool   mixingTransformRecursive = Config.Bools.Get  ("MixingTransformRecursive" + i.ToString(), true);

          m_oMixingTransformConfigs.Add (new SageMixingTransfromConfig (mixingTransformName, mixingTransformRecursive));
        }
      }
    }
    /// <summary>
    /// Writes this graph's values into Config before base.WriteToConfig produces the result. Key
    /// names and index suffixes must stay in step with ReadFromConfig.
    /// </summary>
    public override SageGraphConfig WriteToConfig()
    {
      Config.Floats.Set ("Weight",                 m_fBaseWeight);
      Config.Ints.Set   ("Layer",                  m_nLayer);
      Config.Ints.Set   ("BlendMode",              (int)BlendMode);
      Config.Bools.Set  ("StartActive",            StartActive);
      Config.Bools.Set  ("Parallel",               Parallel);
      Config.Strings.Set("InitialStateGuid",       m_oInitialStateGuid);
      // Persists the raw flag, not the UseInitialState property, so the root and parallel cases
      // stay derived at run time.
      Config.Bools.Set  ("UseInitialState",        m_bUseInitialState);

      Config.Ints.Set   ("MixingTransformCount",   m_oMixingTransformConfigs.Count);
      for (int i=0; i<m_oMixingTransformConfigs.Count; i++)
      {
        Config.Strings.Set ("MixingTransformName"     + i.ToString(), m_oMixingTransformConfigs[i].m_szName);
        Config.Bools.Set   ("MixingTransformRecursive"+ i.ToString(), m_oMixingTransformConfigs[i].m_bRecursive);
      }

      return base.WriteToConfig();
    }
    #endregion
  }
}
