/*
 * Adds nothing to OperatorActivity, so it reads only the base fields.
 */
using UnityEngine;

public class LoginOperatorActivity : OperatorActivity {

}
