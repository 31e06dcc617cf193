/* The validators' client script is not part of this project; this placeholder stands in for it. */
