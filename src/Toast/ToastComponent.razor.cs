using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Landarel.UI.Toast;

/// <summary>
/// Renders a Bootstrap toast. A JavaScript function "showToast" must exist on the page; it receives
/// the toast element and shows it.
/// </summary>
public class ToastComponent : ComponentBase
{
    [Inject]
    private IJSRuntime _jsRuntime
    {
        get;
        set;
    } = default!;

    /// <summary>
    /// Gets or sets the message to show in the toast.
    /// </summary>
    [Parameter]
    public ToastMessage ToastMessage
    {
        get;
        set;
    } = new ToastMessage();

    /// <summary>
    /// Gets or sets a value indicating whether the toast should animate itself when hiding or showing.
    /// </summary>
    [Parameter]
    public bool Animation
    {
        get;
        set;
    } = true;

    /// <summary>
    /// Gets or sets a value indicating whether the toast should auto-dismiss itself after a
    /// configured delay.
    /// </summary>
    [Parameter]
    public bool AutoHide
    {
        get;
        set;
    } = true;

    /// <summary>
    /// Gets or sets the amount of time, in milliseconds, the toast should wait before automatically
    /// hiding. <see cref="AutoHide"/> must also be enabled for this to have any effect.
    /// </summary>
    [Parameter]
    public int Delay
    {
        // Milliseconds: 10000 is 10 seconds.
        get;
        set;
    } = 10000;

    /// <summary>
    /// Set during render; ShowToast's JavaScript call runs after the render, when it is set.
    /// </summary>
    private ElementReference toastRef;

    private string _icon = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "toast-container position-fixed bottom-0 end-0 p-3");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "toast");
        builder.AddAttribute(4, "role", "alert");
        builder.AddAttribute(5, "aria-live", "assertive");
        builder.AddAttribute(6, "aria-atomic", "true");
        // Bootstrap reads these data-bs-* attributes as toast options, so booleans are written as
        // the strings "true" and "false".
        builder.AddAttribute(7, "data-bs-animation", Animation ? "true" : "false");
        builder.AddAttribute(8, "data-bs-autohide", AutoHide ? "true" : "false");
        builder.AddAttribute(9, "data-bs-delay", Delay);
        builder.AddElementReferenceCapture(10, value => toastRef = value);
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "toast-header");
        builder.OpenElement(13, "i");
        builder.AddAttribute(14, "class", "bi-" + _icon);
        builder.CloseElement();
        builder.AddMarkupContent(15, "&nbsp;\r\n            ");
        builder.OpenElement(16, "strong");
        builder.AddAttribute(17, "class", "me-auto");
        builder.AddContent(18, ToastMessage.Title);
        builder.CloseElement();
        builder.AddMarkupContent(19, "\r\n            ");
        builder.OpenElement(20, "small");
        // An empty Subtitle shows the local time of the latest render in the current culture's
        // short date-time format "g".
        builder.AddContent(21, string.IsNullOrWhiteSpace(ToastMessage.Subtitle) ? DateTime.Now.ToString("g") : ToastMessage.Subtitle);
        builder.CloseElement();
        builder.AddMarkupContent(22, "\r\n            <button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"toast\" aria-label=\"Close\"></button>");
        builder.CloseElement();
        builder.AddMarkupContent(23, "\r\n        ");
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "toast-body");
        builder.AddContent(26, ToastMessage.Message);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Maps the message type to a Bootstrap Icons name, which is used with the "bi-" prefix. Any
    /// other value leaves just "bi-", so no icon is shown.
    /// </summary>
    private void SetIcon()
    {
        switch (ToastMessage.Type)
        {
            case ToastMessage.MessageType.Success: _icon = "check-circle"; break;
            case ToastMessage.MessageType.Info: _icon = "info-circle"; break;
            case ToastMessage.MessageType.Warning: _icon = "exclamation-circle"; break;
            case ToastMessage.MessageType.Danger: _icon = "x-circle"; break;
            default: _icon = string.Empty; break;
        }
    }

    /// <summary>
    /// async void: callers cannot await this. The toast is rendered again with the new message and
    /// icon first; the JavaScript call that shows it follows in OnAfterRenderAsync.
    /// </summary>
    public async void ShowToast()
    {
        SetIcon();
        _show = true;
        await InvokeAsync(StateHasChanged);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (_show)
        {
            _show = false;
            await _jsRuntime.InvokeVoidAsync("showToast", toastRef);
        }
    }

    private bool _show;
}
