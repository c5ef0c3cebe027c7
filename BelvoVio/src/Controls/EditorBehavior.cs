/*
 * Attaches to a CustomEditor to emulate placeholder text: on focus, text equal to the placeholder
 * is cleared and the default text color restored, and when Text becomes a single character on an
 * editor with AutoCap set, it is replaced by its Capitalize result.
 */
using System;
using BelvoVio.Helpers;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
	public class EditorBehavior : Behavior<CustomEditor>
	{
		protected override void OnAttachedTo (CustomEditor editor)
		{
			editor.BindingContextChanged += OnBindingContextChanged;
			editor.Focused += OnEditorFocused;
			editor.Unfocused += OnEditorUnFocused;
			editor.PropertyChanged += Editor_PropertyChanged;
			base.OnAttachedTo (editor);
		}


		/// <summary>
		/// Removes exactly the handlers added in OnAttachedTo, so the editor keeps no handlers of
		/// this behavior.
		/// </summary>
		protected override void OnDetachingFrom (CustomEditor editor)
		{
			editor.BindingContextChanged -= OnBindingContextChanged;
			editor.Focused -= OnEditorFocused;
			editor.Unfocused -= OnEditorUnFocused;
			editor.PropertyChanged -= Editor_PropertyChanged;
			base.OnDetachingFrom (editor);
		}

		void OnBindingContextChanged (object sender, EventArgs args)
		{
		}

		void OnEditorFocused (object sender, FocusEventArgs args)
		{
			var editor = sender as CustomEditor;
			if (editor == null) return;
			var emptyText = editor.Placeholder;
			var ans = editor.Text;
			if (emptyText == ans) {
				editor.Text = string.Empty;
			}
			editor.TextColor = Color.Default;
		}

		void OnEditorUnFocused (object sender, FocusEventArgs args)
		{
		}

		void Editor_PropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Text") {
				var editor = sender as CustomEditor;
				if (editor != null){
					// Text equal to the placeholder is skipped, so the placeholder itself is never
					// capitalized.
					if (!editor.Text.IsNullOrWhitespace () && editor.Text != editor.Placeholder) {
						if ((editor.Text.Length == 1) && editor.AutoCap) {
							editor.Text = editor.Text.Capitalize ();
						}
					}
				}
			}
		}
	}
}
