/*
 * Serves as one publish/subscribe hub for the princess chambers screen, carrying seven events:
 * five carry a SleepingPrincessInfo payload and two carry plain EventArgs. Subscribers attach
 * through the public events, whose custom accessors forward each handler to a matching private
 * backing event and bump a counter. Publishers call the matching Raise method, which passes that
 * backing delegate and freshly built arguments to EventRaiser.Instance.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.Castle.UI {
  public class PrincessChambersEventAggregator {
    /// <summary>
    /// Publishers and subscribers meet only if both use this shared instance; a separately
    /// constructed object would keep its own handler lists and never see the other side's calls.
    /// </summary>
    public static readonly PrincessChambersEventAggregator Instance = new PrincessChambersEventAggregator();

    /// <summary>
    /// Each event has an Assign and a Detach counter. Every add increments Assign and every remove
    /// increments Detach, even when the removed handler was never attached. Attaching once and
    /// detaching twice gives 1 and 2, so the difference is not a reliable handler count.
    /// </summary>
    private int _princessSlotSelectRequestedAssignCount = 0;
    private int _princessSlotSelectRequestedDetachCount = 0;

    private int _purchaseSlotRequestedAssignCount = 0;
    private int _purchaseSlotRequestedDetachCount = 0;

    private int _princessWakeUpInitializedAssignCount = 0;
    private int _princessWakeUpInitializedDetachCount = 0;

    private int _princessWakeUpDoneAssignCount = 0;
    private int _princessWakeUpDoneDetachCount = 0;

    private int _princessWakeUpProcesedAssignCount = 0;
    private int _princessWakeUpProcesedDetachCount = 0;

    private int _purchaseSlotDoneAssignCount = 0;
    private int _purchaseSlotDoneDetachCount = 0;

    private int _princessWakeUpSkip30mAssignCount = 0;
    private int _princessWakeUpSkip30mDetachCount = 0;

    /// <summary>
    /// Each backing event starts with an empty anonymous delegate that no subscriber holds a
    /// reference to, so it cannot be removed and the field never becomes null. This keeps the lock
    /// statements below from receiving null, which would throw, and lets Raise pass a non-null
    /// delegate even with no subscribers.
    /// </summary>
    private event EventHandler<EventArgs<SleepingPrincessInfo>> PrePrincessSlotSelectRequested = delegate {};
    private event EventHandler<EventArgs> PrePurchaseSlotRequested = delegate {};

    private event EventHandler<EventArgs<SleepingPrincessInfo>> PrePrincessWakeUpInitialized = delegate {};
    private event EventHandler<EventArgs<SleepingPrincessInfo>> PrePrincessWakeUpDone = delegate {};
    private event EventHandler<EventArgs<SleepingPrincessInfo>> PrePrincessWakeUpProcessed = delegate {};
    private event EventHandler<EventArgs<SleepingPrincessInfo>> PrePrincessWakeUpSkip30m = delegate {};

    private event EventHandler<EventArgs> PrePurchaseSlotDone = delegate {};

    #region Properties
    /// <summary>
    /// The add and remove accessors wrap the private backing event, changing it and its counter
    /// inside a lock statement. The same shape repeats for every event below, so a new event needs
    /// its own backing field, counter pair, accessors and Raise method.
    /// </summary>
    public event EventHandler<EventArgs<SleepingPrincessInfo>> PrincessSlotSelectRequested {
      add {
        lock (PrePrincessSlotSelectRequested) {
          this.PrePrincessSlotSelectRequested += value;
          this._princessSlotSelectRequestedAssignCount += 1;
        }
      }
      remove {
        lock (PrePrincessSlotSelectRequested) {
          this.PrePrincessSlotSelectRequested -= value;
          this._princessSlotSelectRequestedDetachCount += 1;
        }
      }
    }

    /// <summary>
    /// This event and PurchaseSlotDone carry plain EventArgs with no payload, unlike the princess
    /// events.
    /// </summary>
    public event EventHandler<EventArgs> PurchaseSlotRequested {
      add {
        lock (PrePurchaseSlotRequested) {
          PrePurchaseSlotRequested += value;
          this._purchaseSlotRequestedAssignCount += 1;
        }
      }
      remove {
        lock (PrePurchaseSlotRequested) {
          PrePurchaseSlotRequested -= value;
          this._purchaseSlotRequestedDetachCount += 1;
        }
      }
    }

    public event EventHandler<EventArgs<SleepingPrincessInfo>> PrincessWakeUpInitialized {
      add {
        lock (PrePrincessWakeUpInitialized) {
          this.PrePrincessWakeUpInitialized += value;
          this._princessWakeUpInitializedAssignCount += 1;
        }
      }
      remove {
        lock (PrePrincessWakeUpInitialized) {
          this.PrePrincessWakeUpInitialized -= value;
          this._princessWakeUpInitializedDetachCount += 1;
        }
      }
    }

    public event EventHandler<EventArgs<SleepingPrincessInfo>> PrincessWakeUpDone {
      add {
        lock (PrePrincessWakeUpDone) {
          this.PrePrincessWakeUpDone += value;
          this._princessWakeUpDoneAssignCount += 1;
        }
      }
      remove {
        lock (PrePrincessWakeUpDone) {
          this.PrePrincessWakeUpDone -= value;
          this._princessWakeUpDoneDetachCount += 1;
        }
      }
    }

    public event EventHandler<EventArgs<SleepingPrincessInfo>> PrincessWakeUpProcessed {
      add {
        lock (PrePrincessWakeUpProcessed) {
          this.PrePrincessWakeUpProcessed += value;
          this._princessWakeUpProcesedAssignCount += 1;
        }
      }
      remove {
        lock (PrePrincessWakeUpProcessed) {
          this.PrePrincessWakeUpProcessed -= value;
          this._princessWakeUpProcesedDetachCount += 1;
        }
      }
    }

    public event EventHandler<EventArgs<SleepingPrincessInfo>> PrincessWakeUpSkip30m {
      add {
        lock (PrePrincessWakeUpSkip30m) {
          this.PrePrincessWakeUpSkip30m += value;
          this._princessWakeUpSkip30mAssignCount += 1;
        }
      }
      remove {
        lock (PrePrincessWakeUpSkip30m) {
          this.PrePrincessWakeUpSkip30m -= value;
          this._princessWakeUpSkip30mDetachCount += 1;
        }
      }
    }

    public event EventHandler<EventArgs> PurchaseSlotDone {
      add {
        lock (PrePurchaseSlotDone) {
          this.PrePurchaseSlotDone += value;
          this._purchaseSlotDoneAssignCount += 1;
        }
      }
      remove {
        lock (PrePurchaseSlotDone) {
          this.PrePurchaseSlotDone -= value;
          this._purchaseSlotDoneDetachCount += 1;
        }
      }
    }
    #endregion

    #region Raise Events
    /// <summary>
    /// A new EventArgs&lt;SleepingPrincessInfo&gt; is built on every call around the given
    /// princessInfo. The backing field is read here without taking the lock the accessors use.
    /// </summary>
    public void RaisePrincessSlotSelectRequested(SleepingPrincessInfo princessInfo) {
      EventRaiser.Instance.RaiseEvent(this.PrePrincessSlotSelectRequested, new EventArgs<SleepingPrincessInfo>(princessInfo));
    }

    /// <summary>
    /// A new empty EventArgs is created on every call rather than reusing a shared instance.
    /// </summary>
    public void RaisePurchaseSlotRequested() {
      EventRaiser.Instance.RaiseEvent(this.PrePurchaseSlotRequested, new EventArgs());
    }

    public void RaisePrincessWakeUpInitialized(SleepingPrincessInfo princessInfo) {
      EventRaiser.Instance.RaiseEvent(this.PrePrincessWakeUpInitialized, new EventArgs<SleepingPrincessInfo>(princessInfo));
    }

    public void RaisePrincessWakeUpDone(SleepingPrincessInfo princessInfo) {
      EventRaiser.Instance.RaiseEvent(this.PrePrincessWakeUpDone, new EventArgs<SleepingPrincessInfo>(princessInfo));
    }

    public void RaisePrincessWakeUpProcessed(SleepingPrincessInfo princessInfo) {
      EventRaiser.Instance.RaiseEvent(this.PrePrincessWakeUpProcessed, new EventArgs<SleepingPrincessInfo>(princessInfo));
    }

    public void RaisePrincessWakeUpSkip30m(SleepingPrincessInfo princessInfo) {
      EventRaiser.Instance.RaiseEvent(this.PrePrincessWakeUpSkip30m, new EventArgs<SleepingPrincessInfo>(princessInfo));
    }

    /// <summary>
    /// This mirrors RaisePurchaseSlotRequested but delivers to the PurchaseSlotDone subscribers.
    /// </summary>
    public void RaisePurchaseSlotDone() {
      EventRaiser.Instance.RaiseEvent(this.PrePurchaseSlotDone, new EventArgs());
    }
    #endregion
  }
}
