using UnityEngine;
using System.Collections;
using System.Collections.Generic;  // if you want to use List<T> or Dictionary<T>

public class TestScript : MonoBehaviour {

    /// <summary>
    /// Start runs after OnEnable, so the dialog opens while the delayed subscription is still
    /// pending.
    /// </summary>
    void Start () {

                // define an array of strings
                // you can also use a list
	             string[] s;

                // create the array of button titles
                s = new string[3]{ "Button1", "Button2", "Button3"};

                // show the alert view!!
                KTAlertView.sharedInstance.ShowAlertViewCS( "Title CS", "Message CS", "Cancel", s, 10);

	}

     // OnEnable and OnDisable will register for the native call, which
     // is available only when KTAlertView is available and configured
     // correctly.

    void OnEnable () {
           
               // wait 500 milliseconds to make sure the native call is available.
               // since this is the default KTAlertView, you don't need
               // to use GetComponent first...

                StartCoroutine(RegisterForAlertView());
    }

    void OnDisable ()
    {
          // The delayed subscription is stopped too, or it would add the handler after this.
          StopAllCoroutines();
          KTAlertView.sharedInstance.AlertViewReturned -= AlertViewDelegate;
    }

    // helper function to register for alert view
      
    IEnumerator RegisterForAlertView () 
   {

         yield return new WaitForSeconds(0.5f);

          // since multiple objects may be watching for multiple KTAlertView instances, we also pass in the
          // alert id so that the listeners can distinguish which KTAlertView produced the message.

         KTAlertView.sharedInstance.AlertViewReturned += AlertViewDelegate;

    }

   /// <summary>
   /// Receives the tag of the dialog that returned and the index of the pressed button.
   /// </summary>
   private void AlertViewDelegate( int tag, int clickedIndex )
   {
       
        print ("CS Alertview tag= " + tag + " clicked= " + clickedIndex );

   }

}
