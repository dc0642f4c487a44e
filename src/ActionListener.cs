/// <summary>
/// Receives the ActionEvent of a finished request or load.
/// </summary>
public interface ActionListener {

	void action(ActionEvent actionEvent);
}
